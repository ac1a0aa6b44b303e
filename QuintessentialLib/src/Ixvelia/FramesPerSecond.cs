/*
 * Counts Draw calls and adds up elapsed game time; once a full second has built up, the count goes
 * into the window title and counting starts over.
 */
using Microsoft.Xna.Framework;

namespace Ixvelia
{
    /// <summary>
    /// Counts the frames drawn each second and shows the figure in the window title.
    /// </summary>
    public class FramesPerSecond : DrawableGameComponent
    {
        #region - Variables -------------------
        private int _frames;
        private double _elapsed;
        #endregion
        #region - Constructor -----------------
        public FramesPerSecond(Game game)
            : base(game)
        {
        }
        #endregion
        #region - Drawing ---------------------
        public override void Draw(GameTime gameTime)
        {
            _frames++;
            _elapsed += gameTime.ElapsedGameTime.TotalSeconds;
            if (_elapsed >= 1)
            {
                Game.Window.Title = $"Quintessential - {_frames} FPS";
                _frames = 0;
                // Subtracting one keeps the overshoot, so 1.02 s leaves 0.02 s toward the next
                // reading.
                _elapsed -= 1;
            }
            base.Draw(gameTime);
        }
        #endregion
    }
}
