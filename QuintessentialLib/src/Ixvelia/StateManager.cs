using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Ixvelia
{
    /// <summary>
    /// The stack of screens. Only the screen on top is shown; each push draws above the screens
    /// under it.
    /// </summary>
    public class StateManager : GameComponent
    {
        #region - Variables -------------------
        private readonly Stack<GameState> _states = new Stack<GameState>();
        #endregion
        #region - Constructor -----------------
        /// <summary>
        /// Registers itself as a service, so that every GameState made after it finds it.
        /// </summary>
        public StateManager(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(StateManager), this);
        }
        #endregion
        #region - Stack -----------------------
        /// <summary>
        /// Hides the screen on top and shows the new one above it. A screen joins the game's
        /// components the first time it is pushed, which loads its content.
        /// </summary>
        public void PushState(GameState state)
        {
            if (_states.Count > 0)
                _states.Peek().Hide();
            if (!Game.Components.Contains(state))
                Game.Components.Add(state);
            _states.Push(state);
            state.DrawOrder = _states.Count;
            state.Show();
        }

        public void PushState(GameState state, PlayerIndex playerIndex)
        {
            PushState(state);
        }

        /// <summary>
        /// Hides and takes off the screen on top, then shows the one it reveals.
        /// </summary>
        public void PopState()
        {
            _states.Pop().Hide();
            if (_states.Count > 0)
                _states.Peek().Show();
        }
        #endregion
    }
}
