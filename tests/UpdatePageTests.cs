using Torritix.FlashUtility.GUI.ViewModels;
using Xunit;

namespace Torritix.FlashUtility.GUI.Tests
{
    public class UpdatePageTests
    {
        [Fact]
        public void UpdatePageShowsTheEngineTexts()
        {
            var update = new UpdateViewModel();

            Assert.Equal("Update description", update.localFlashUtilityDescription);
            Assert.Equal("Pre-update warning", update.localFlashUtilityPreUpdateWarning);
            Assert.Equal("Enter password", update.localEnterPassword);
            Assert.Equal("Name header", update.localPayloadNameHeader);
            Assert.Equal("Installed header", update.localInstalledVersionHeader);
            Assert.Equal("New header", update.localNewVersionHeader);
            Assert.Equal("Status header", update.localUpdateStatus);
            Assert.Equal("Accept", update.localAcceptButton);
            Assert.Equal("Update button", update.localUpdateButton);
            Assert.Equal("Restart button", update.localSystemRestartButton);
            Assert.Equal("Exit button", update.localExitButton);
        }

        [Fact]
        public void WarningLabelWithSpaceEndsInOneSpace()
        {
            var update = new UpdateViewModel();

            Assert.Equal("Warning: ", update.localWarningLabelWithSpace);
            Assert.Equal("Warning:", update.localWarningLabel);
        }
    }
}
