/*
 * Checks that the command-line help and settings dialog view models show the texts the engine
 * supplies, each compared with the fixed string from the test machine data. The last test edits
 * SimulatedMachine.xml in the output directory while it runs. It shows that a settings text
 * missing at the first read is picked up by a later read of the same object, and it restores the
 * file afterwards.
 */
using System;
using System.IO;
using Torritix.FlashUtility.GUI.ViewModels;
using Xunit;

// One test rewrites the engine's data file while it runs, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torritix.FlashUtility.GUI.Tests
{
    public class CommandLineDialogTests
    {
        [Fact]
        public void HelpDialogShowsTheEngineHelpTexts()
        {
            var help = new CommandLineHelpViewModel();

            Assert.Equal("Help subtitle", help.localHelpSubtitle);
            Assert.Equal("Help command line", help.localHelpCommandLine);
            Assert.Equal("Help options heading", help.localHelpSubtitleOption);
            Assert.Equal("Help options", help.localHelpOption);
            Assert.Equal("Help examples heading", help.localHelpSubtitleExample);
            Assert.Equal("Help examples", help.localHelpExample);
            Assert.Equal("General close", help.localClose);
        }

        /// <summary>
        /// Marked as reaching MainViewModel, so it runs under the .NET Framework and is skipped
        /// under Mono.
        /// </summary>
        [MainViewModelFact]
        public void HelpDialogTitleIsTheEngineHeader()
        {
            Assert.Equal("Flash header", new CommandLineHelpViewModel().localHelpTitle);
        }

        [Fact]
        public void SettingsDialogShowsTheEngineSettingsTexts()
        {
            var settings = new CommandLineSettingsViewModel();

            Assert.Equal("Accept", settings.localAccept);
            Assert.Equal("Settings close", settings.localClose);
        }

        [Fact]
        public void SettingsTextThatFailsToLoadIsNullAndLoadedAtTheNextRead()
        {
            var settings = new CommandLineSettingsViewModel();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimulatedMachine.xml");
            string machine = File.ReadAllText(path);

            // The unmodified machine file has no entry for this text, so the first read gives null
            // rather than throwing.
            Assert.Null(settings.localSettingsDescription);
            try
            {
                // Adding a string entry with id 4 just before the closing machine tag makes the
                // text available to the same view model, with no new instance created.
                File.WriteAllText(path, machine.Replace("</machine>", "<string id=\"4\">Options for the engine</string></machine>"));
                Assert.Equal("Options for the engine", settings.localSettingsDescription);
            }
            finally
            {
                // Writing back the saved contents keeps the edit from reaching other tests that
                // read the same file.
                File.WriteAllText(path, machine);
            }
        }
    }
}
