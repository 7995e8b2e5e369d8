using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.statemachine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartEntersMainMenu()
        {
            Bootstrap bootstrap = Scene.Start();
            Assert.Equal(GameState.MainMenu, (GameState)bootstrap.StateMachine.CurrentStateKey);
        }
    }
}
