/*
 * Shows a full-screen result image for a draw, a win or a loss. A left click pops this state and
 * the gameplay state beneath it. After a player win, it then pushes the card selection screen with
 * the library of the match just played.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class GameOverState : BaseGameState
    {
        /// <summary>
        /// Indexed by casting Winner to int. The three slots hold the draw, win and loss images.
        /// </summary>
        Texture2D[] _gameTextures;

        /// <summary>
        /// Handles who and what the winner state is/was for the GameOverState.
        /// </summary>
        public Winner Winner { get; internal set; }

        public GameOverState(Game game) : base(game)
        {
            
        }

        protected override void LoadContent()
        {
            _gameTextures = new Texture2D[3];
            _gameTextures[(int)Winner.Draw] = GameRef.Content.Load<Texture2D>("GameOver/draw");
            _gameTextures[(int)Winner.Player] = GameRef.Content.Load<Texture2D>("GameOver/win");
            _gameTextures[(int)Winner.AI] = GameRef.Content.Load<Texture2D>("GameOver/loss");
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (Xin.CheckMouseReleased(MouseButton.Left))
            {
                // The two pops remove this state and the GamePlayState that pushed it.
                _manager.PopState();
                _manager.PopState();
                if (Winner == Winner.Player)
                {
                    _manager.PushState(GameRef.SelectCardState);
                    // The selection screen gets the library of the match that just ended.
                    GameRef.SelectCardState.Library = GameRef.GamePlayState.Library;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // The result image is drawn after base.Draw, covering the whole resolution.
            GameRef.SpriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp);
            GameRef.SpriteBatch.Draw(_gameTextures[(int)Winner], new Rectangle(new Point(), Settings.Resolution),
                Color.White);
            GameRef.SpriteBatch.End();
        }
    }
}
