using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shooting_Range
{
    /// <summary>
    /// Wrapper class for SpriteBatch and Textures.
    /// </summary>
    class Sprite
    {
        private Texture2D m_Texture;
        private Texture2D m_OverTexture;
        private Rectangle m_Rect;
        private bool m_IsActive;

        /// <summary>
        /// Build a Sprite from texture. Centers at 0, 0.
        /// </summary>
        /// <param name="texture"></param>
        public Sprite(Texture2D texture)
        {
            m_Texture = texture;
            m_OverTexture = null;
            // Rect origin is the top-left corner at 0, 0 here, unlike the other constructors,
            // which center on x, y.
            m_Rect = new Rectangle(0, 0, m_Texture.Width, m_Texture.Height);
            m_IsActive = true;
        }

        /// <summary>
        /// Build a Sprite from texture, center at x, y.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="x">Center position of X</param>
        /// <param name="y">Center position of Y</param>
        public Sprite(Texture2D texture, int x, int y)
        {
            m_Texture = texture;
            m_OverTexture = null;
            // Integer halving drops the remainder, so an odd width puts the center one pixel left
            // of true.
            m_Rect = new Rectangle(x - m_Texture.Width / 2, y - m_Texture.Height / 2, m_Texture.Width, m_Texture.Height);
            m_IsActive = true;
        }

        /// <summary>
        /// Build a Sprite from texture, position at x, y with size Width and Height.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="x">Center position of X</param>
        /// <param name="y">Center position of Y</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public Sprite(Texture2D texture, int x, int y, int width, int height)
        {
            m_Texture = texture;
            m_OverTexture = null;
            // Width and height here override the texture size, so the texture is stretched to fit.
            m_Rect = new Rectangle(x - width / 2, y - height / 2, width, height);
            m_IsActive = true;
        }

        /// <summary>
        /// Build a Sprite from texture, on mouse over shift to overTexture, position at x, y with size Width and Height.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="overTexture"></param>
        /// <param name="x">Center position of X</param>
        /// <param name="y">Center position of Y</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public Sprite(Texture2D texture, Texture2D overTexture, int x, int y, int width, int height)
        {
            m_Texture = texture;
            m_OverTexture = overTexture;
            m_Rect = new Rectangle(x - width / 2, y - height / 2, width, height);
            m_IsActive = true;
        }

        /// <summary>
        /// Build a Sprite from texture, on mouse over shift to overTexture, position at x, y with size Width and Height, Is Active means it is being drawn.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="overTexture"></param>
        /// <param name="x">Center position of X</param>
        /// <param name="y">Center position of Y</param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="isActive"></param>
        public Sprite(Texture2D texture, Texture2D overTexture, int x, int y, int width, int height, bool isActive)
        {
            m_Texture = texture;
            m_OverTexture = overTexture;
            m_Rect = new Rectangle(x - width / 2, y - height / 2, width, height);
            m_IsActive = isActive;
        }

        /// <summary>
        /// Gets or sets the Texture of the Sprite.
        /// </summary>
        public Texture2D Texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>
        /// Gets the over mouse Texture of the Sprite.
        /// </summary>
        public Texture2D OverTexture
        {
            get { return m_OverTexture; }
        }

        /// <summary>
        /// Gets the Rectangle representing the samples of the Texture.
        /// </summary>
        public Rectangle Rect // NO SET, IF YOU WANNA USE A SET THEN INSTANTIATE A NEW SPRITE.
        {
            get { return m_Rect; }
        }

        /// <summary>
        /// Gets or Sets the Center position of the Sprite on X axis.
        /// </summary>
        public int PositionX
        {
            // Center is derived from the rectangle, so for odd widths setting then getting may
            // differ by one.
            get { return m_Rect.X + m_Rect.Width / 2; }
            // Moving keeps size; set Width before PositionX, since the center is computed from the
            // current width.
            set { m_Rect.X = value - m_Rect.Width / 2; }
        }

        /// <summary>
        /// Gets or Sets the Center position of the Sprite on Y axis.
        /// </summary>
        public int PositionY
        {
            get { return m_Rect.Y + m_Rect.Height / 2; }
            set { m_Rect.Y = value - m_Rect.Height / 2; }
        }

        /// <summary>
        /// Gets or Sets the width of the Sprite.
        /// </summary>
        public int Width
        {
            get { return m_Rect.Width; }
            // Changing width keeps the left edge fixed, so the center shifts by half the change.
            set { m_Rect.Width = value; }
        }

        /// <summary>
        /// Gets or Sets the height of the Sprite.
        /// </summary>
        public int Height
        {
            get { return m_Rect.Height; }
            set { m_Rect.Height = value; }
        }

        /// <summary>
        /// Gets or Sets the IsActive of the Sprite.
        /// </summary>
        public bool IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
    }
}
