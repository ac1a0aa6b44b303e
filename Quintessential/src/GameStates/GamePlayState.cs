/*
 * Runs a match on a Board. Update advances the board, and when the game is over it pushes
 * GameOverState and passes it the winner. A player win in campaign mode also unlocks the campaign
 * through the Character index. ResetBoard hands the two decks to the board, and CampaignState
 * calls it before a campaign match. Draw paints the background and then the board.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class GamePlayState : BaseGameState
    {
        // Main game board with all the card tiles
        Board _board;
        Texture2D _background;

        /// <summary>
        /// Library of cards
        /// </summary>
        public Library Library { get; set; }

        /// <summary>
        /// Are we running campaign.
        /// </summary>
        public bool IsCampaign { get; set; }

        /// <summary>
        /// If in campaign, who are we playing on campaign.
        /// </summary>
        public int Character { get; set; }

        public GamePlayState(Game game) : base(game)
        {

        }

        protected override void LoadContent()
        {
            base.LoadContent();
            _background = GameRef.Content.Load<Texture2D>("qd-background");
            // The board takes the card front and back textures, then loads its own content.
            _board = new Board(GameRef.Content.Load<Texture2D>("Cards/Front"), GameRef.Content.Load<Texture2D>("Cards/Back"));
            _board.LoadContent(GameRef.Content);
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            _board.Update(gameTime);
            if (_board.GameOver)
            {
                _manager.PushState(GameRef.GameOverState);
                Visible = true;
                // The winner is set right after the push, and GameOverState reads it when it
                // draws.
                GameRef.GameOverState.Winner = _board.Winner;
                if (IsCampaign && _board.Winner == Winner.Player)
                {
                    // Character is the index set by CampaignState when the match was chosen.
                    GameRef.CampaignState.Campaign.Unlock(Character);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            GameRef.SpriteBatch.Begin();
            GameRef.SpriteBatch.Draw(_background, new Rectangle(new Point(), Settings.Resolution), Color.White);
            GameRef.SpriteBatch.End();
            _board.Draw(GameRef.SpriteBatch);
            base.Draw(gameTime);
        }

        internal void ResetBoard(Deck playerDeck, Deck aiDeck)
        {
            // Both decks are forwarded unchanged to Board.Reset.
            _board.Reset(playerDeck, aiDeck);
        }
    }
}
