using Microsoft.Xna.Framework;

namespace Ixvelia
{
    /// <summary>
    /// A screen on the StateManager's stack. It is updated while it is on top and drawn while it
    /// is visible.
    /// </summary>
    public abstract class GameState : DrawableGameComponent
    {
        #region - Variables -------------------
        /// <summary>
        /// The stack this screen is pushed on, found as the game's StateManager service.
        /// </summary>
        protected StateManager _manager;
        #endregion
        #region - Constructor -----------------
        protected GameState(Game game)
            : base(game)
        {
            _manager = (StateManager)game.Services.GetService(typeof(StateManager));
            Enabled = false;
            Visible = false;
        }
        #endregion
        #region - Show and Hide ---------------
        /// <summary>
        /// Updates and draws the screen.
        /// </summary>
        public virtual void Show()
        {
            Enabled = true;
            Visible = true;
        }

        /// <summary>
        /// Neither updates nor draws the screen.
        /// </summary>
        public virtual void Hide()
        {
            Enabled = false;
            Visible = false;
        }
        #endregion
    }
}
