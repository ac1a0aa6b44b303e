/*
 * Shows ten deck slots over a background and lets the player pick one with a number key or a mouse
 * click, then hands the loaded deck to whichever screen asked for it. Show reads every slot from
 * storage, Draw lays out the rows and records which one is under the mouse, and the next Update
 * acts on that row or on a digit key. SetDeck sends the deck on according to State, which the
 * caller sets, and pops this screen. Hide writes the non-null slots back to their indices.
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
    /// <summary>
    /// Chooses the receiver in SetDeck: the campaign screen, the random-match screen, or the deck
    /// builder.
    /// </summary>
    public enum SelectionState
    {
        Campaign =0,
        Random=1,
        Editor = 2
    }

    public class LoadDeckState : BaseGameState
    {
        /// <summary>
        /// One entry per slot 0 to 9, filled by Show; a null entry is drawn as Empty and cannot be
        /// picked.
        /// </summary>
        private readonly Deck[] _slots = new Deck[10];
        private SpriteFont _spriteFont;
        private Texture2D _saveTexture, _background;
        /// <summary>
        /// Row index under the mouse from the last Draw, or -1. Update reads it, so a click acts on
        /// where the mouse was when that frame was drawn.
        /// </summary>
        private int _textureOver;
        public Deck Deck { get; set; }
        public SelectionState State { get; set; }

        public LoadDeckState(Game game)
            : base(game)
        {
            // Random is the default until a caller sets State; the main menu sets it on each push.
            State = SelectionState.Random;
        }


        protected override void LoadContent()
        {
            _spriteFont = Game.Content.Load<SpriteFont>("Fonts/gamefont");
            _saveTexture = Game.Content.Load<Texture2D>("save-border");
            _background = Game.Content.Load<Texture2D>("qd-background");
            base.LoadContent();
        }


        /// <summary>
        /// Digit keys 0 to 9 map straight to slot indices. A filled slot is re-read from storage
        /// with Deck.Load rather than taken from the cached array, and SetDeck then runs.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (Xin.CheckKeyRelease(Keys.D0)
                && _slots[0] != null)
            {
                Deck = Deck.Load(Game1.CardCollection,0);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D1)
                && _slots[1] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 1);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D2)
                && _slots[2] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 2);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D3)
                && _slots[3] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 3);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D4)
                && _slots[4] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 4);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D5)
                && _slots[5] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 5);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D6)
                && _slots[6] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 6);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D7)
                && _slots[7] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 7);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D8)
                && _slots[8] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 8);
                SetDeck();
            }
            if (Xin.CheckKeyRelease(Keys.D9)
                && _slots[9] != null)
            {
                Deck = Deck.Load(Game1.CardCollection, 9);
                SetDeck();
            }
            // The click path uses the hover index set by Draw; when it is -1 the short-circuit
            // keeps the array from being indexed.
            if (_textureOver != -1
                && _slots[_textureOver] != null
                && Xin.CheckMouseReleased())
            {
                Deck = Deck.Load(Game1.CardCollection, _textureOver);
                SetDeck();
            }
            base.Update(gameTime);
        }


        /// <summary>
        /// Passes Deck to the target screen and pops this one. For Random,
        /// RandomState.SetPlayerDeck also pops a state before this pop runs, so two states leave
        /// the stack.
        /// </summary>
        private void SetDeck()
        {
            switch (State)
            {
                case SelectionState.Campaign:
                    GameRef.CampaignState.SetPlayerDeck(Deck);
                    _manager.PopState();
                    break;
                case SelectionState.Random:
                    GameRef.RandomState.SetPlayerDeck(Deck);
                    _manager.PopState();
                    break;
                case SelectionState.Editor:
                    // The editor deck's cards go back to the library, as on leaving, and the deck is
                    // cleared so the loaded cards replace its contents instead of adding to them.
                    foreach (Card c in GameRef.DeckBuilderState.Deck)
                        Game1.Library.AddCard(c);
                    GameRef.DeckBuilderState.Deck.Clear();
                    // The loaded cards fill the editor deck, and each is then taken out of the
                    // library by name, the reverse of the return above.
                    foreach (Card c in Deck.Cards)
                        GameRef.DeckBuilderState.Deck.Add(c);
                    foreach (var c in Deck.Cards)
                        Game1.Library.RemoveCard(c.Name);
                    _manager.PopState();
                    break;
            }
        }


        public override void Draw(GameTime gameTime)
        {
            // Rows are laid out in unscaled 1920-wide space and scaled only when drawn. The hover
            // index is reset so that a frame with the mouse off every row leaves it at -1.
            var position = new Vector2(20, 100);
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
            GameRef.SpriteBatch.DrawString(
                _spriteFont,
                "Select a deck to load...",
                new Vector2(10, 10),
                Color.White, 0, Vector2.Zero, Settings.Scale.X, SpriteEffects.None, 1);
            foreach (var t in _slots)
            {
                GameRef.SpriteBatch.Draw(
                    _saveTexture,
                    textRect.Scale(Settings.Scale),
                    Color.White);

                if (t == null )
                {
                    GameRef.SpriteBatch.DrawString(
                        _spriteFont,
                        $"Slot {i} - Empty",
                        position.Scale(Settings.Scale),
                        Color.White, 0, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1);
                }
                else
                {
                    GameRef.SpriteBatch.DrawString(
                        _spriteFont,
                        $"Slot {i} - Full",
                        position.Scale(Settings.Scale),
                        Color.White, 0, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1);
                    // Card icons start 200 px into the row, are 60 px square and step 80 px. At
                    // scale 1.5 the third card sits at unscaled x 360, drawn at 540.
                    var r = new Rectangle(textRect.X + 200, textRect.Y + 10, 60, 60);
                    foreach (var c in t.Cards)
                    {
                        GameRef.SpriteBatch.Draw(
                            c.Texture,
                            r.Scale(Settings.Scale),
                            Color.White);
                        r.X += 80;
                    }
                }

                // Each row is 80 px tall on a 100 px step, so the mouse over the 20 px gap between
                // rows selects nothing.
                if (textRect.Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                    _textureOver = i;

                position.Y += 100;
                textRect.Y += 100;
                i++;
            }
            GameRef.SpriteBatch.End();
            base.Draw(gameTime);
        }


        /// <summary>
        /// Re-reads all ten slots each time the screen is shown, so decks written by SaveDeckState
        /// appear here.
        /// </summary>
        public override void Show()
        {
            base.Show();
            for (int i = 0; i < _slots.Length; i++)
                _slots[i] = Deck.Load(Game1.CardCollection,i);
        }
        


        /// <summary>
        /// Writes every filled slot back to its own index when the screen closes.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            for (var i =0; i<_slots.Length;i++)
                if( _slots[i] != null )
                    _slots[i].Save(i);
        }
    }
}
