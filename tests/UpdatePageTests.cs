/*
 * Checks the update page view model: its engine-supplied texts, the header fallback, the
 * Header_Enabled notifications and the Updating event that follows them, and how engine callbacks
 * change its component list, statuses, progress and error message. Tests marked MainViewModelFact
 * use the shared Update instance from MainViewModel and are skipped under Mono.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.FlashUtility.GUI.ViewModels;
using Xunit;
using static Torritix.FlashUtility.Interop.COMInterop;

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

            // The spaced label is the plain label plus exactly one trailing space.
            Assert.Equal("Warning: ", update.localWarningLabelWithSpace);
            Assert.Equal("Warning:", update.localWarningLabel);
        }

        [MainViewModelFact]
        public void HeaderFallsBackToTheEngineHeaderWhereItsTextIsMissing()
        {
            // With no header text of its own, the page shows the engine's flash header instead.
            Assert.Equal("Flash header", new UpdateViewModel().localFlashUtilityHeader);
        }

        [MainViewModelFact]
        public void HeaderEnabledNotifiesItsNewValueAndTheIdleStateFollowsIt()
        {
            UpdateViewModel update = MainViewModel.Update;
            var notified = new List<bool>();
            var idle = new List<bool>();
            // Records the value seen at each change notification, so repeated sets show up as
            // separate entries.
            update.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(UpdateViewModel.Header_Enabled))
                {
                    notified.Add(update.Header_Enabled);
                }
            };
            // Updating is a static event on MainViewModel, so the handler is removed in the
            // finally block to keep it from collecting values during other tests.
            EventHandler<BoolEvent> onUpdating = (sender, e) => idle.Add(e.State);
            MainViewModel.Updating += onUpdating;
            try
            {
                update.Header_Enabled = false;
                update.Header_Enabled = true;
                // Setting the same value again still notifies and raises Updating, as the third
                // entry in each expected array shows.
                update.Header_Enabled = true;
            }
            finally
            {
                MainViewModel.Updating -= onUpdating;
            }

            Assert.Equal(new[] { false, true, true }, notified);
            // Each Updating event carries the same state that Header_Enabled was just set to.
            Assert.Equal(new[] { false, true, true }, idle);
        }

        [MainViewModelFact]
        public void EngineReportsReachTheUpdatePage()
        {
            var callback = new UI_CALLBACK();
            UpdateViewModel update = MainViewModel.Update;

            // The list is filled first because the status report below addresses a component by
            // its index in it.
            var data = new FLASHCALLBACK_DATA { Type = CALLBACK_TYPE.ComponentList };
            callback.Callback(ref data);
            Assert.Equal(new[] { "Test BIOS", "Test Controller" }, update.ComponentList.Select(c => c.Name));

            // Index 1 selects the second component, Test Controller, so the first keeps its
            // NotAttempted status.
            data = new FLASHCALLBACK_DATA { Type = CALLBACK_TYPE.ComponentStatus, Index = 1, Status = (uint)UpdateStatus.Updated };
            callback.Callback(ref data);
            Assert.Equal(UpdateStatus.NotAttempted, update.ComponentList[0].Status);
            Assert.Equal(UpdateStatus.Updated, update.ComponentList[1].Status);

            // A progress report of 1 out of 2 sets the bar and its text and leaves the page in its
            // installing state, not the complete one.
            data = new FLASHCALLBACK_DATA { Type = CALLBACK_TYPE.Progress, Progress = 1, ProgressTotal = 2, Message = "Flashing" };
            callback.Callback(ref data);
            Assert.Equal(1, update.ProgressValue);
            Assert.Equal(2, update.ProgressMaximum);
            Assert.Equal("Flashing", update.ProgressText);
            Assert.True(update.InstallingHeading_On);
            Assert.False(update.Complete_On);

            // An error report puts its message text straight into ErrorMessage.
            data = new FLASHCALLBACK_DATA { Type = CALLBACK_TYPE.ErrorMessage, Message = "Wrong password" };
            callback.Callback(ref data);
            Assert.Equal("Wrong password", update.ErrorMessage);
        }
    }
}
