/*
 * Shows the campaign characters as a grid and starts a campaign match against the one the player
 * clicks. Draw finds which character is under the mouse and stores its index in _over. The next
 * Update reads that index on a left click, loads that character's library, builds the AI deck and
 * resets the gameplay board with it. The player deck used there comes from SetPlayerDeck, so that
 * must be called before a character is chosen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class CampaignState : BaseGameState
    {
        public Library Library { get; set; }

        public Campaign Campaign { get; set; }
        Texture2D _frame;
        Texture2D _back;
        /// <summary>
        /// Index into Campaign.Characters of the hovered character, or -1 when none is hovered;
        /// Draw recomputes it every frame.
        /// </summary>
        int _over = -1;
        Deck _deck;

        public CampaignState(Game game) : base(game)
        {

        }

        protected override void LoadContent()
        {
            _frame = GameRef.Content.Load<Texture2D>("Cards/Frame");
            _back = GameRef.Content.Load<Texture2D>("Characters/char-back");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            // Escape pops two states off the stack: this one and the one beneath it.
            if (Xin.CheckKeyRelease(Keys.Escape))
            {
                _manager.PopState();
                _manager.PopState();
            }

            // Locked characters ignore clicks.
            if (_over >= 0 && !Campaign.Characters[_over].Locked && Xin.CheckMouseReleased(MouseButton.Left))
            {
                // Each character's library is a content asset under Cards named after the
                // character's TextureName.
                Library = GameRef.Content.Load<Library>("Cards/" + Campaign.Characters[_over].TextureName);
                Library.FillCards(Game1.CardCollection);

                Deck aiDeck = Deck.FromLibrary(Library);
                Library.FillCards(Game1.CardCollection);
                GameRef.GamePlayState.ResetBoard(_deck, aiDeck);
                GameRef.GamePlayState.Library = Library;
                GameRef.GamePlayState.IsCampaign = true;
                // GamePlayState keeps this index so that it can unlock the campaign entry after a
                // win.
                GameRef.GamePlayState.Character = _over;
                _manager.PopState();
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            var x = 0;
            var y = 0;
            _over = -1;
            GameRef.SpriteBatch.Begin();
            foreach (Character c in Campaign.Characters)
            {
                // Cells are 200x200 on a 230-pixel stride, with 8 per row. For example, character
                // 9 has x = 1 and y = 1, so its cell is at (280, 250). Because x and y advance
                // once per character, x + y * 8 equals the list index.
                var r = new Rectangle(x * 230 + 50, y * 230 + 20, 200, 200);
                var color = Color.White;
                if (c.Locked)
                {
                    // Locked characters are drawn darkened and partly transparent.
                    color = new Color(0.25f, 0.25f, 0.25f, 0.75f);
                }
                if (r.Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                {
                    _over = x + y * 8;
                }
                ++x;
                if (x == 8)
                {
                    x = 0;
                    ++y;
                }
                // The back, portrait and frame are drawn in that order, so the frame ends up on
                // top.
                GameRef.SpriteBatch.Draw(_back, r.Scale(Settings.Scale), color);
                GameRef.SpriteBatch.Draw(c.Texture, r.Scale(Settings.Scale), color);
                GameRef.SpriteBatch.Draw(_frame, r.Scale(Settings.Scale), color);
            }
            GameRef.SpriteBatch.End();
            base.Draw(gameTime);
        }

        internal void SetPlayerDeck(Deck deck)
        {
            _deck = deck;
        }
    }
}
