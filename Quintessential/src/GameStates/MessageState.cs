/*
 * Shows Message in a centred box with an OK button and pops itself on Escape, Space, Enter or a
 * click on the button. Draw computes the box and button rectangles every frame from the current
 * resolution and scale, and Update tests clicks against the button rectangle from the last Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ixvelia;
using QuintessentialLib;
// ReSharper disable InconsistentNaming

namespace Quintessential.GameStates
{
    public class MessageState : BaseGameState
    {
        private Rectangle _destination;
        /// <summary>
        /// Stays an empty default rectangle until the first Draw, so a click before then cannot
        /// match it.
        /// </summary>
        private Rectangle _buttonDestination;
        private Texture2D _button;
        private Texture2D _background;
        private SpriteFont _font;
        public string Message { get; set; }


        public MessageState(Game game)
            : base(game)
        {
        }
        

        protected override void LoadContent()
        {
            _background = Game.Content.Load<Texture2D>("message-box");
            _font = Game.Content.Load<SpriteFont>("Fonts/gamefont");
            _button = Game.Content.Load<Texture2D>("button");
            base.LoadContent();
        }


        /// <summary>
        /// The three keys close the box wherever the mouse is; a click only counts inside the
        /// button.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (Xin.CheckKeyRelease(Keys.Escape) 
                || Xin.CheckKeyRelease(Keys.Space) 
                || Xin.CheckKeyRelease(Keys.Enter) 
                || (Xin.CheckMouseReleased() 
                    && _buttonDestination.Contains(Xin.MouseAsPoint)))
                _manager.PopState();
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
            // The box is centred with its scaled size. For example, with a 1920 resolution, an
            // 800 px background and scale 1, x is 560.
            _destination = new Rectangle(
                (Settings.Resolution.X - (int) (_background.Width * Settings.Scale.X)) /2,
                (Settings.Resolution.Y - (int) (_background.Height * Settings.Scale.Y)) / 2,
                (int) (_background.Width * Settings.Scale.X), (int) (_background.Height * Settings.Scale.Y));
            // The button uses its unscaled texture size, is centred on the screen width and sits
            // 20 px above the bottom edge of the box.
            _buttonDestination = new Rectangle(
                (Settings.Resolution.X - _button.Width) / 2,
                _destination.Bottom - _button.Height - 20,
                _button.Width, _button.Height
            );
            var txtSize =  _font.MeasureString("OK") * Settings.Scale;
            // OK is centred in the button from its scaled text size; a 200 px button with 40 px of
            // text puts it 80 px in.
            var txtLocation = new Vector2(
                (_button.Width - (int)txtSize.X) / 2 + _buttonDestination.X,
                (_button.Height - (int)txtSize.Y) / 2 + _buttonDestination.Y
                );
            GameRef.SpriteBatch.Draw(_background, _destination, Color.White);
            GameRef.SpriteBatch.Draw(_button, _buttonDestination, Color.White);
            // The message starts 45 px in from the top-left corner of the box, and DrawString does
            // not wrap it.
            GameRef.SpriteBatch.DrawString(_font, Message, new Vector2(_destination.X + 45, _destination.Y + 45),
                Color.White, 0, Vector2.Zero,Settings.Scale,SpriteEffects.None,1);
            GameRef.SpriteBatch.DrawString(_font,"OK",txtLocation, Color.White, 0, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1);
            GameRef.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
