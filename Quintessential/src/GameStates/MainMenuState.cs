/*
 * Builds the title menu and, on a click over it, pushes the screens for the chosen mode onto the
 * state manager. Draw records whether the mouse is over the menu, and the following Update only
 * acts on a click when it was. For a match it stacks the gameplay screen, then the mode screen,
 * then the deck picker on top, so picking a deck unwinds back down to gameplay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;
using QuintessentialLib;
// ReSharper disable InconsistentNaming

namespace Quintessential.GameStates
{
    public class MainMenuState : BaseGameState
    {
        private MenuComponent _menu;
        private Texture2D _background;
        private Rectangle _destination;
        /// <summary>
        /// Set from the return value of the menu's Draw and read in the next Update to gate clicks.
        /// </summary>
        private bool _mouseOver;


        public MainMenuState(Game game)
            : base(game)
        {
        }


        protected override void LoadContent()
        {
            // A 300 by 150 texture filled with MediumPurple, built in code and passed to the menu
            // along with the loaded menu-texture.
            var p = new Texture2D(GraphicsDevice, 300, 150);
            var c = new Color[p.Width * p.Height];
            for (var i = 0; i < c.Length; i++)
                c[i] = Color.MediumPurple;
            p.SetData(c);

            _menu = new MenuComponent(
                GameRef.Content.Load<SpriteFont>("Fonts/gamefont"), 
                p,
                Game.Content.Load<Texture2D>("menu-texture")
                )
            { Position = new Vector2(1460, 360) };

            _menu.SetMenuItems(new[] { "Campaign", "Random", "Deck Builder", "Options", "Exit" });
            _background = Game.Content.Load<Texture2D>("main-menu");
            // Sized once at load from Settings.Resolution to stretch the background over the
            // screen.
            _destination = new Rectangle(0,0,Settings.Resolution.X, Settings.Resolution.Y);
            base.LoadContent();
        }


        public override void Update(GameTime gameTime)
        {
            _menu.Update(gameTime, PlayerIndex.One);
            if (Xin.CheckMouseReleased() && _mouseOver)
            {
                // Cases follow the order of the items given to SetMenuItems: 0 is Campaign and 4
                // is Exit.
                switch (_menu.SelectedIndex)
                {
                    case 0:
                        _manager.PushState(GameRef.GamePlayState, PlayerIndex.One);
                        _manager.PushState(GameRef.CampaignState, PlayerIndex.One);
                        _manager.PushState(GameRef.LoadDeckState, PlayerIndex.One);
                        // State is only read in SetDeck on a later Update, so setting it after the
                        // push is enough.
                        GameRef.LoadDeckState.State = SelectionState.Campaign;
                        break;
                    case 1:
                        _manager.PushState(GameRef.GamePlayState, PlayerIndex.One);
                        _manager.PushState(GameRef.RandomState, PlayerIndex.One);
                        _manager.PushState(GameRef.LoadDeckState, PlayerIndex.One);
                        GameRef.LoadDeckState.State = SelectionState.Random;
                        break;
                    case 2:
                        _manager.PushState(GameRef.DeckBuilderState, PlayerIndex.One);
                        // The library is filled from the full card collection each time the deck
                        // builder is opened.
                        Game1.Library.FillCards(Game1.CardCollection);
                        break;
                    case 3:
                        _manager.PushState(GameRef.OptionsState, PlayerIndex.One);
                        break;
                    case 4:
                        Game.Exit();
                        break;
                }
            }
            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime)
        {
            GameRef.SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred,
                blendState: null,
                samplerState: null,
                depthStencilState: null,
                rasterizerState: null,
                effect: null);
            GameRef.SpriteBatch.Draw(_background, _destination,Color.White);
            _mouseOver = _menu.Draw(gameTime, GameRef.SpriteBatch);
            GameRef.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
