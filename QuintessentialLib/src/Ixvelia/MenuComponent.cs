using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixvelia
{
    /// <summary>
    /// A column of buttons, one per menu item, with the item under the mouse selected.
    /// </summary>
    public class MenuComponent
    {
        #region - Variables -------------------
        private readonly SpriteFont _font;
        private readonly Texture2D _texture;
        private readonly Texture2D _selectedTexture;
        private string[] _menuItems = new string[0];
        #endregion
        #region - Properties ------------------
        /// <summary>
        /// Top left of the column in layout units.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// The item under the mouse, or -1.
        /// </summary>
        public int SelectedIndex { get; private set; } = -1;
        #endregion
        #region - Constructor -----------------
        public MenuComponent(SpriteFont font, Texture2D texture, Texture2D selectedTexture)
        {
            _font = font;
            _texture = texture;
            _selectedTexture = selectedTexture;
        }
        #endregion
        #region - Logic -----------------------
        public void SetMenuItems(string[] items)
        {
            _menuItems = items;
        }

        public void Update(GameTime gameTime, PlayerIndex playerIndex)
        {
            SelectedIndex = -1;
            for (int i = 0; i < _menuItems.Length; i++)
                if (Button(i).Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                    SelectedIndex = i;
        }

        /// <summary>
        /// Each button is as wide as the texture and two lines of text high, 10 apart.
        /// </summary>
        private Rectangle Button(int index)
        {
            int height = _font.LineSpacing * 2;
            return new Rectangle((int)Position.X, (int)Position.Y + index * (height + 10), _texture.Width, height);
        }
        #endregion
        #region - Drawing ---------------------
        /// <summary>
        /// Draws inside the caller's SpriteBatch.Begin and End. Returns whether the mouse is over
        /// an item.
        /// </summary>
        public bool Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            bool mouseOver = false;
            for (int i = 0; i < _menuItems.Length; i++)
            {
                Rectangle button = Button(i).Scale(Settings.Scale);
                mouseOver |= button.Contains(Xin.MouseAsPoint);
                spriteBatch.Draw(i == SelectedIndex ? _selectedTexture : _texture, button, Color.White);
                Vector2 size = _font.MeasureString(_menuItems[i]) * Settings.Scale;
                Vector2 position = new Vector2(button.X + (button.Width - size.X) / 2, button.Y + (button.Height - size.Y) / 2);
                spriteBatch.DrawString(_font, _menuItems[i], position, Color.White, 0, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1);
            }
            return mouseOver;
        }
        #endregion
    }
}
