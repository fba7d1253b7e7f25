using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    /// <summary>
    /// Text object, holds a string, font, color, position, and scale.
    /// </summary>
    class Text
    {
        /// <summary>
        /// Plain data holder; drawing code reads these fields and skips the text when IsActive is
        /// false.
        /// </summary>
        private string m_Text;
        private SpriteFont m_Font;
        private Color m_Color;
        private Vector2 m_Position;
        private Vector2 m_Scale;
        private bool m_IsActive;

        /// <summary>
        /// Builds a Text object and sets the text and font, default Black Color, default Vector2 zero position, default Vector2 one scale.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        public Text(string text, SpriteFont font)
        {
            m_Text = text;
            m_Font = font;
            // Default color is black, so text on a dark background needs the color constructor.
            m_Color = Color.Black;
            m_Position = Vector2.Zero;
            // A scale of one draws the font at its native size.
            m_Scale = Vector2.One;
            m_IsActive = true;
        }

        /// <summary>
        /// Builds a Text object and sets the text, font, color, and position, default Vector2 one scale.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="position"></param>
        public Text(string text, SpriteFont font, Color color, Vector2 position)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_Position = position;
            m_Scale = Vector2.One;
            m_IsActive = true;
        }

        /// <summary>
        /// Builds a Text object and sets the text, font, color, position, and scale.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="position"></param>
        /// <param name="scale"></param>
        public Text(string text, SpriteFont font, Color color, Vector2 position, Vector2 scale)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_Position = position;
            m_Scale = scale;
            m_IsActive = true;
        }

        /// <summary>
        /// Builds a Text object and sets the text, font, color, position, and scale.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="color"></param>
        /// <param name="position"></param>
        /// <param name="scale"></param>
        /// <param name="isActive"></param>
        public Text(string text, SpriteFont font, Color color, Vector2 position, Vector2 scale, bool isActive)
        {
            m_Text = text;
            m_Font = font;
            m_Color = color;
            m_Position = position;
            m_Scale = scale;
            m_IsActive = isActive;
        }

        /// <summary>
        /// Gets or sets the actuall string of the Text object.
        /// </summary>
        public string TextString { 
            get { return m_Text; }
            set { m_Text = value; }
        }


        /// <summary>
        /// Gets or sets the font of the Text object.
        /// </summary>
        public SpriteFont Font 
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        /// <summary>
        /// Gets or sets the color of the Text object.
        /// </summary>
        public Color Color 
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Gets or sets the position of the Text object.
        /// </summary>
        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Gets or sets the scale of the Text object.
        /// </summary>
        public Vector2 Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        /// <summary>
        /// Gets or sets the IsActive of the Text object.
        /// </summary>
        public bool IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
    }
}
