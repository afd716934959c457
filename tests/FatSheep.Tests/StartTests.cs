using GameManager;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace FatSheep.Tests
{
    public class StartTests
    {
        [Fact]
        public void TitleScreenInA1280x720Window()
        {
            GameRun.Play("wait 30\ncheck title", ("title", () =>
            {
                Assert.Equal(GameState.StartScreen, global::GameManager.GameManager.gameState);
                Assert.IsType<StartScreen>(Assert.Single(Peek.Screens));
                Assert.Equal("bgSoft2", Peek.Static<Cue>(typeof(global::GameManager.GameManager), "bgCue").Name);
            }));
        }
    }
}
