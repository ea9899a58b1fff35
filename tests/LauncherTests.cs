using System.Windows.Forms;
using Xunit;

namespace LANLauncher.Tests
{
    public class LauncherTests : Sandbox
    {
        [Fact]
        public void LauncherShowsWithTextsFromTheEnglishTable()
        {
            var form = ShowLauncher();

            Assert.True(form.Visible);
            Assert.Equal("Install game", Get<Button>(form, "launchGameButton").Text);
            Assert.Equal("Quit", Get<Button>(form, "quitButton").Text);
        }
    }
}
