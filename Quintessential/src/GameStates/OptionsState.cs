/*
 * A screen with no behaviour of its own beyond BaseGameState.
 */
using Microsoft.Xna.Framework;

namespace Quintessential.GameStates
{
    public class OptionsState : BaseGameState
    {
        public OptionsState(Game game) : base(game)
        {
        }
    }
}
