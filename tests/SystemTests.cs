/*
 * Checks that the sidebar and the system details page, both reached through MainViewModel, show
 * the system values and component versions from the test machine data.
 */
using System.Linq;
using Torritix.FlashUtility.GUI.ViewModels;
using Xunit;

namespace Torritix.FlashUtility.GUI.Tests
{
    public class SystemTests
    {
        [MainViewModelFact]
        public void SideBarShowsTheEngineSystemValuesTrimmed()
        {
            SideBarViewModel sideBar = MainViewModel.SideBar;

            Assert.Equal("Test Model 1", sideBar.ModelName);
            Assert.Equal("2.0.1", sideBar.BiosVersion);
            Assert.Equal("TM1", sideBar.ModelNumber);
            Assert.Equal("TAG42", sideBar.ServiceTag);
        }

        [MainViewModelFact]
        public void SystemDetailsListsEachComponentWithItsInstalledVersion()
        {
            var rows = MainViewModel.SystemDetails.Components;

            // Names and versions are compared as ordered sequences, so the first row must pair
            // Test BIOS with 2.0.1 and the second must pair Test Controller with 1.0.
            Assert.Equal(new[] { "Test BIOS", "Test Controller" }, rows.Select(row => row.Name));
            Assert.Equal(new[] { "2.0.1", "1.0" }, rows.Select(row => row.InstalledVersion));
        }
    }
}
