using System;
using System.Linq;
using CaliginePlayerBase.Core;
using Xunit;

namespace SOLBETIX.Tests
{
    /// <summary>
    /// The engine's game class (009) under Xvfb.
    /// </summary>
    [Collection("Engine")]
    public class GameClassTests
    {
        [Fact]
        public void GameStartsAndRunsFrames()
        {
            GameHarness.Frames(3);
            GameHarness.Run(game =>
            {
                Assert.NotNull(GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen);
            });
        }
    }
}
