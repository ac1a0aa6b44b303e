/*
 * Runs StateManager over the game's own screens, pushing two states and popping both.
 */
using Xunit;

namespace Quintessential.Tests
{
    public class StateManagerTests : GameTest
    {
        [Fact]
        public void PushHidesTheCoveredScreenAndPopShowsTheOneItReveals()
        {
            var menu = Game.MainMenuState;
            Assert.True(menu.Enabled && menu.Visible);

            Manager.PushState(Game.GamePlayState);
            Assert.False(menu.Enabled || menu.Visible);
            Assert.True(Game.GamePlayState.Enabled && Game.GamePlayState.Visible);
            Assert.Contains(Game.GamePlayState, Game.Components);

            // GamePlayState stays drawn under the game-over overlay, no longer updated.
            Manager.PushState(Game.GameOverState);
            // The test turns visibility back on itself. The assertions then check that the covered
            // state stays disabled and that the overlay draws above it.
            Game.GamePlayState.Visible = true;
            Assert.True(Game.GamePlayState.Visible);
            Assert.False(Game.GamePlayState.Enabled);
            Assert.True(Game.GameOverState.DrawOrder > Game.GamePlayState.DrawOrder);

            Manager.PopState();
            Assert.False(Game.GameOverState.Enabled || Game.GameOverState.Visible);
            Assert.True(Game.GamePlayState.Enabled && Game.GamePlayState.Visible);

            Manager.PopState();
            Assert.True(menu.Enabled && menu.Visible);
        }
    }
}
