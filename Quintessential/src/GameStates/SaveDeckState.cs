/*
 * Shows ten deck slots and writes the current Deck to the one the player picks with a digit key or
 * a click, then pops itself. Deck must be set before the screen receives input, since every save
 * path calls Deck.Save. Show reads the slots from storage for display, and Draw lays out the rows
 * and records the row under the mouse. Hide writes the non-null slots back, including the deck
 * just saved.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ixvelia;
using QuintessentialLib;
// ReSharper disable InconsistentNaming

namespace Quintessential.GameStates
{
    public class SaveDeckState : BaseGameState
    {
        /// <summary>
        /// Mirrors storage for display; a null entry is drawn as Empty.
        /// </summary>
        private readonly Deck[] _slots = new Deck[10];
        private SpriteFont _spriteFont;
        private Texture2D _saveTexture, _background;
        /// <summary>
        /// Row under the mouse from the last Draw, or -1, read by the next Update.
        /// </summary>
        private int _textureOver;
        public Deck Deck { get; set; }


        public SaveDeckState(Game game)
            : base(game)
        {
        }


        protected override void LoadContent()
        {
            _spriteFont = Game.Content.Load<SpriteFont>("Fonts/gamefont");
            _saveTexture = Game.Content.Load<Texture2D>("save-border");
            _background = Game.Content.Load<Texture2D>("qd-background");
            base.LoadContent();
        }


        /// <summary>
        /// Saving does not check whether a slot is filled, so any slot, empty or full, can be
        /// written, and an existing deck is replaced.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (Xin.CheckKeyRelease(Keys.D0))
            {
                Deck.Save(0);
                // Updating the cached entry keeps Hide from writing the slot's older deck back
                // over the new save.
                _slots[0] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D1))
            {
                Deck.Save(1);
                _slots[1] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D2))
            {
                Deck.Save(2);
                _slots[2] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D3))
            {
                Deck.Save(3);
                _slots[3] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D4))
            {
                Deck.Save(4);
                _slots[4] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D5))
            {
                Deck.Save(5);
                _slots[5] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D6))
            {
                Deck.Save(6);
                _slots[6] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D7))
            {
                Deck.Save(7);
                _slots[7] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D8))
            {
                Deck.Save(8);
                _slots[8] = Deck;
                _manager.PopState();
            }
            if (Xin.CheckKeyRelease(Keys.D9))
            {
                Deck.Save(9);
                _slots[9] = Deck;
                _manager.PopState();
            }
            // The click path saves to the row hovered in the last Draw; -1 means no row, so
            // nothing happens.
            if (_textureOver != -1 && Xin.CheckMouseReleased())
            {
                Deck.Save(_textureOver);
                _slots[_textureOver] = Deck;
                _manager.PopState();
            }
            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime)
        {
            var position = new Vector2(20, 100);
            // Rows are laid out in unscaled 1920-wide space, 80 px tall on a 100 px step, and
            // scaled when drawn.
            var textRect = new Rectangle(0, 80, 1920, 80);
            _textureOver = -1;
            GameRef.SpriteBatch.Begin(sortMode: SpriteSortMode.Deferred,
                blendState: null,
                samplerState: null,
                depthStencilState: null,
                rasterizerState: null,
                effect: null);

            var i = 0;
            GameRef.SpriteBatch.Draw(
                _background,
                new Rectangle(new Point(), Settings.Resolution),
                Color.White);
            // The prompt uses only the horizontal scale factor as a uniform scale, and so do the
            // slot labels below.
            GameRef.SpriteBatch.DrawString(
                _spriteFont,
                "Select a slot to save to...",
                new Vector2(10, 10),
                Color.White, 0, Vector2.Zero, Settings.Scale.X, SpriteEffects.None, 1);
            foreach (var t in _slots)
            {
                GameRef.SpriteBatch.Draw(
                    _saveTexture,
                    textRect.Scale(Settings.Scale),
                    Color.White);

                if (t == null)
                {
                    GameRef.SpriteBatch.DrawString(
                        _spriteFont,
                        $"Slot {i} - Empty",
                        position.Scale(Settings.Scale),
                        Color.White, 0, Vector2.Zero, Settings.Scale.X, SpriteEffects.None, 1);
                }
                else
                {
                    GameRef.SpriteBatch.DrawString(
                        _spriteFont,
                        $"Slot {i} - Full",
                        position.Scale(Settings.Scale),
                        Color.White, 0, Vector2.Zero, Settings.Scale.X, SpriteEffects.None, 1);
                    // Here the icon rectangle is scaled once and then stepped by a scaled 80 px.
                    // At scale 1.5, icons are 90 px square and 120 px apart.
                    var r = new Rectangle(textRect.X + 200, textRect.Y + 10, 60, 60).Scale(Settings.Scale);
                    foreach (Card c in t.Cards)
                    {
                        GameRef.SpriteBatch.Draw(
                            c.Texture,
                            r,
                            Color.White);
                        r.X += (int)(80 * Settings.Scale.X);
                    }
                }

                // The gap between rows belongs to no slot, so the hover index stays -1 there.
                if (textRect.Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                    _textureOver = i;
                // Rows step by 100 px in unscaled space and are scaled when drawn, so at scale 1.5
                // they sit 150 px apart.
                position.Y += 100;
                textRect.Y += 100;
                i++;
            }
            GameRef.SpriteBatch.End();
            base.Draw(gameTime);
        }


        /// <summary>
        /// Re-reads every slot from storage each time the screen is shown, picking up decks saved
        /// elsewhere.
        /// </summary>
        public override void Show()
        {
            base.Show();
            for(var i =0; i<_slots.Length;i++)
                _slots[i] = Deck.Load(Game1.CardCollection,i);
        }


        /// <summary>
        /// Writes each filled slot back to its own index when the screen is hidden.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            for(var i=0;i<_slots.Length;i++)
                if( _slots[i] != null )
                    _slots[i].Save(i);
        }
    }
}
