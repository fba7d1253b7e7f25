/*
 * Turns a sprite into a clickable screen button that shows an idle texture, switches to a hover
 * texture under the cursor, and runs a callback on a left-click. The owner calls Update once per
 * frame. Update reads the live mouse through Mouse.GetState and compares it with the game's stored
 * previous mouse state to catch the press. The hover state is kept only as the texture the sprite
 * currently holds, so those texture references also act as the button's state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Shooting_Range
{
    class Button
    {
        #region Members
        private Game1 m_Game;
        private Texture2D m_MouseOffTexture;
        private Texture2D m_MouseOverTexture;
        private Sprite m_Sprite;
        public delegate void OnClick();
        /// <summary>
        /// Must be assigned before the button can be clicked, since Update invokes it without a
        /// check.
        /// </summary>
        private OnClick m_OnClick;
        private bool m_IsActive;
        #endregion

        #region Constructors
        public Button(Game1 game, Sprite sprite, Texture2D mouseOffTexture, Texture2D mouseOverTexture)
        {
            m_Game = game;
            m_Sprite = sprite;
            m_MouseOffTexture = mouseOffTexture;
            m_MouseOverTexture = mouseOverTexture;
            // Starting on the idle texture puts the button in the not-hovered state that Update
            // expects.
            m_Sprite.Texture = m_MouseOffTexture;
            m_IsActive = true;
        }

        public Button(Game1 game, Sprite sprite, Texture2D mouseOffTexture, Texture2D mouseOverTexture, bool isActive)
        {
            m_Game = game;
            m_Sprite = sprite;
            m_MouseOffTexture = mouseOffTexture;
            m_MouseOverTexture = mouseOverTexture;
            m_Sprite.Texture = m_MouseOffTexture;
            m_IsActive = isActive;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns false only on the frame a click invokes the callback, and true otherwise,
        /// including while the button is inactive.
        /// </summary>
        public bool Update()
        {
            if (m_IsActive)
            {
                // Both branches compare references, so any texture other than the two stored ones
                // leaves the button unresponsive until one of them is restored.
                if (CurrentTexture == m_MouseOffTexture)
                {
                    // No click is checked in this branch, so a press registers no earlier than the
                    // frame after the cursor enters and the hover texture appears.
                    if (CheckMouseCollision())
                    {
                        CurrentTexture = m_MouseOverTexture;
                    }
                }
                else if (CurrentTexture == m_MouseOverTexture)
                {
                    if (!CheckMouseCollision())
                    {
                        CurrentTexture = m_MouseOffTexture;
                    }
                    else
                    {
                        // This is the press edge: released in the game's previous mouse state and
                        // pressed now, so holding the button down fires the callback once.
                        if (m_Game.previousMouseState.LeftButton == ButtonState.Released &&
                            Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            m_OnClick();
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #region Properties
        public Texture2D MouseOffTexture
        {
            get { return m_MouseOffTexture; }
            set { m_MouseOffTexture = value; }
        }
        public Texture2D MouseOverTexture
        {
            get { return m_MouseOverTexture; }
            set { m_MouseOverTexture = value; }
        }

        public Sprite ButtonSprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Texture2D CurrentTexture
        {
            get { return m_Sprite.Texture; }
            set { m_Sprite.Texture = value; }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
            // Keeps the sprite's own IsActive flag in step with the button's.
            set { m_IsActive = value; m_Sprite.IsActive = value; }
        }

        public OnClick OnClickFunction
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The sprite position is the centre of a half-width, half-height box with strict bounds
        /// and integer halving. For PositionX 100 and Width 51, left is 75 and right is 125, so X
        /// values from 76 to 124 count.
        /// </summary>
        private bool CheckMouseCollision()
        {
            if (m_IsActive)
            {
                int left = m_Sprite.PositionX - (m_Sprite.Width / 2);
                int right = m_Sprite.PositionX + (m_Sprite.Width / 2);
                int top = m_Sprite.PositionY - (m_Sprite.Height / 2);
                int down = m_Sprite.PositionY + (m_Sprite.Height / 2);

                if ( Mouse.GetState().X > left &&
                    (Mouse.GetState().X < right &&
                    (Mouse.GetState().Y > top &&
                    Mouse.GetState().Y < down)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
