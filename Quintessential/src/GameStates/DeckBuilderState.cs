/*
 * Lets the player build a 13-card deck from Game1.Library. Library cards are paged five at a time
 * along the bottom, and the deck is laid out above in rows of five. Draw records which deck card
 * and which library card are under the mouse, and Update acts on those indices when a click
 * arrives. Cards move between the two: adding a card removes it from the library, and removing a
 * card, exiting or pressing Escape puts cards back. Saving hands a copy of the deck to
 * SaveDeckState, and only a full 13-card deck can be saved.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class DeckBuilderState : BaseGameState
    {
        public List<Card> Deck { get; set; } = new List<Card>();
        /// <summary>
        /// Current library page. Each page shows five cards.
        /// </summary>
        int _page;
        SpriteFont _font;
        Texture2D _leftTexture;
        Texture2D _background;
        /// <summary>
        /// Hovered deck index, or -1 when no deck card is hovered; set during Draw.
        /// </summary>
        int _selectedDeck;
        /// <summary>
        /// Hovered library index, or -1 when no library card is hovered; set during Draw.
        /// </summary>
        int _libraryIndex;
        Texture2D _rightTexture;
        Rectangle _leftDestination;
        Rectangle _rightDestination;
        Texture2D _save;
        Texture2D _load;
        Texture2D _exit;
        Rectangle _saveDestination;
        Rectangle _loadDestination;
        Rectangle _exitDestination;
        public DeckBuilderState(Game game) : base(game)
        {
            
        }

        protected override void LoadContent()
        {
            _background = GameRef.Content.Load<Texture2D>("qd-background");
            _font = GameRef.Content.Load<SpriteFont>("Fonts/gamefont");
            _leftTexture = GameRef.Content.Load<Texture2D>("Icons/left-chevron");
            _rightTexture = GameRef.Content.Load<Texture2D>("Icons/right-chevron");
            // These are layout-space rectangles. Scale() is applied both when drawing and when hit
            // testing, so clicks land on what is drawn.
            _leftDestination = new Rectangle(150, 840, 200, 160);
            _rightDestination = new Rectangle(1575, 840, 200, 160);
            _save = GameRef.Content.Load<Texture2D>("Icons/save");
            _load = GameRef.Content.Load<Texture2D>("Icons/load");
            _exit = GameRef.Content.Load<Texture2D>("Icons/exit");
            _saveDestination = new Rectangle(10, 10, 100, 100);
            _loadDestination = new Rectangle(10, 150, 100, 100);
            _exitDestination = new Rectangle(20, 290, 100, 100);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // A library card is added only while the deck holds fewer than 13 cards.
            if (Xin.CheckMouseReleased(MouseButton.Left) && _libraryIndex >= 0)
            {
                if (Deck.Count < 13)
                {
                    Card card = Game1.Library.Cards[_libraryIndex];
                    // Copies are matched by Name, so at most two cards with the same name fit. A
                    // third click on that card shows a message instead.
                    if (Deck.Where(x => x.Name == card.Name).Count() < 2)
                    {
                        Deck.Add(card);
                        // The card is taken out of the library by name, so it cannot be picked
                        // again while it sits in the deck.
                        Game1.Library.RemoveCard(card.Name);
                    }
                    else
                    {
                        _manager.PushState(GameRef.MessageState);
                        GameRef.MessageState.Message = "A deck can only have two copies of a card.";
                        Visible = true;
                    }
                }
            }
            Rectangle r;
            if (Xin.CheckMouseReleased(MouseButton.Left))
            {
                // Exit returns every deck card to the library, empties the deck and leaves the
                // builder.
                r = _exitDestination.Scale();
                if (r.Contains(Xin.MouseAsPoint))
                {
                    foreach (Card card in Deck)
                    {
                        Game1.Library.AddCard(card);
                    }
                    Deck.Clear();
                    _manager.PopState();
                }
            }
            if (Xin.CheckMouseReleased(MouseButton.Left))
            {
                r = _saveDestination.Scale();
                // Save only works with exactly 13 cards. SaveDeckState receives a new Deck built
                // from the list.
                if(r.Contains(Xin.MouseAsPoint) && Deck.Count == 13)
                {
                    _manager.PushState(GameRef.SaveDeckState);
                    GameRef.SaveDeckState.Deck = new Deck(Deck);
                }
            }

            if (Xin.CheckMouseReleased(MouseButton.Left))
            {
                if (_selectedDeck >= 0)
                {
                    // Clicking a deck card sends it back to the library.
                    Card card = Deck[_selectedDeck];
                    Game1.Library.AddCard(card);
                    Deck.RemoveAt(_selectedDeck);
                }
            }


            if (Xin.CheckKeyRelease(Keys.Right) ||
                (_rightDestination.Scale().Contains(Xin.MouseAsPoint) && Xin.CheckMouseReleased(MouseButton.Left)))
            {
                ++_page;
                // lastPage = (count - 1) / 5. With 12 cards that is 11 / 5 = 2, so pages 0 to 2.
                // With no cards, C# integer division gives -1 / 5 = 0.
                var lastPage = (Game1.Library.Cards.Count - 1) / 5;
                if (_page > lastPage)
                {
                    _page = lastPage;
                }
            }

            if (Xin.CheckKeyRelease(Keys.Left) ||
                (_leftDestination.Scale().Contains(Xin.MouseAsPoint) && Xin.CheckMouseReleased(MouseButton.Left)))
            {
                // Paging left stops at page 0.
                --_page;
                if (_page < 0)
                {
                    _page = 0;
                }
            }

            if ((Xin.CheckMouseReleased(MouseButton.Left) && _loadDestination.Scale().Contains(Xin.MouseAsPoint)) ||
                Xin.CheckKeyRelease(Keys.F2))
            {
                _manager.PushState(GameRef.LoadDeckState);
                // LoadDeckState is told to load for the editor.
                GameRef.LoadDeckState.State = SelectionState.Editor;
            }

            // Escape behaves like the exit icon and puts the deck's cards back first.
            if (Xin.CheckKeyRelease(Keys.Escape))
            {
                foreach (Card card in Deck)
                {
                    Game1.Library.AddCard(card);
                }
                Deck.Clear();
                _manager.PopState();
            }

            // F1 is a keyboard shortcut for the save icon, with the same 13-card rule.
            if (Xin.CheckKeyRelease(Keys.F1) && Deck.Count == 13)
            {
                _manager.PushState(GameRef.SaveDeckState);
                GameRef.SaveDeckState.Deck = new Deck(Deck);
            }


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            var x = 0;
            var y = 0;
            var deckIndex = 0;
            // Both hover indices are cleared every frame, so they stay -1 unless the mouse is over
            // a card this frame.
            _selectedDeck = -1;
            _libraryIndex = -1;
            GameRef.SpriteBatch.Begin();
            // The background is drawn in its own batch before the icons.
            GameRef.SpriteBatch.Draw(_background, new Rectangle(new Point(), Settings.Resolution), Color.White);
            GameRef.SpriteBatch.End();
            GameRef.SpriteBatch.Begin();
            GameRef.SpriteBatch.Draw(_leftTexture, _leftDestination.Scale(), Color.White);
            GameRef.SpriteBatch.Draw(_rightTexture, _rightDestination.Scale(), Color.White);
            GameRef.SpriteBatch.Draw(_save, _saveDestination.Scale(), Color.White);
            GameRef.SpriteBatch.Draw(_load, _loadDestination.Scale(), Color.White);
            GameRef.SpriteBatch.Draw(_exit, _exitDestination.Scale(), Color.White);

            GameRef.SpriteBatch.End();
            foreach (Card card in Deck)
            {
                // The deck grid starts at (350, 20) with a 250 horizontal and 210 vertical stride,
                // five per row. For example, card 7 has x = 2 and y = 1, which places it at (850,
                // 230).
                var r = new Rectangle(350 + 250 * x, 20 + 210 * y, 225, 180);
                card.Draw(GameRef.SpriteBatch, r, _font, true);
                if (r.Scale().Contains(Xin.MouseAsPoint))
                {
                    _selectedDeck = deckIndex;
                }
                ++deckIndex;
                ++x;
                if (x == 5)
                {
                    ++y;
                    x = 0;
                }
                if (x == 13)
                {
                    break;
                }
            }

            // The loop draws indices _page * 5 through _page * 5 + 4, stopping at the library's
            // end. Page 2 of a 12-card library draws only cards 10 and 11.
            for (var index = _page * 5; index < 5 + _page * 5 && index < Game1.Library.Cards.Count; ++index)
            {
                // index % 5 gives the column, and all library cards share the row at y = 860.
                var r = new Rectangle(350 + 250 * (index % 5), 860, 225, 180);
                Game1.Library.Cards[index].Draw(GameRef.SpriteBatch, r, _font, true);

                if (r.Scale().Contains(Xin.MouseAsPoint))
                {

                    _libraryIndex = index;
                }
            }

            base.Draw(gameTime);
        }

        public override void Show()
        {
            base.Show();
            // Each time the builder is shown, it starts again on the first library page.
            _page = 0;
        }
    }
}
