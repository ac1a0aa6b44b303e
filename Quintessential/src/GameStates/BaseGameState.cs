/*
 * Common base for the game states. It keeps the owning game as Game1, so derived states reach its
 * shared states, content and sprite batch, and passes content loading, update and draw straight on
 * to GameState.
 */
using System;
using Microsoft.Xna.Framework;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class BaseGameState : GameState
    {
        protected Game1 GameRef;
        protected static CardCollection _cardCollection;
        protected static Library _library;
        /// <summary>
        /// Static, so one Random and the two static references are shared by every state instance.
        /// </summary>
        protected static Random random = new Random();
        public BaseGameState(Game game) : base(game)
        {
            // The cast throws InvalidCastException if the game passed in is not a Game1.
            GameRef = (Game1)game;
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
