/*
 * Provides the localized captions bound by the settings and help dialogs opened from
 * MainViewModel. Most captions load lazily: the first read calls Commands.GetStringResource with a
 * numeric string ID and caches the text only when the call returns ApplicationExitCode.Success. A
 * failed read leaves the field null, so the next read tries again. The help title instead copies
 * the flash utility header from MainViewModel.ResourceData. Every setter overrides the cached text
 * and raises PropertyChanged, and assigning null makes the following read fetch the resource anew.
 */
using System.Windows;

using Torritix.Clarity.MVVM;
using Torritix.FlashUtility.Core;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// ViewModel class for the Settings Command windows.
    /// </summary>
    public class CommandLineSettingsViewModel : ViewModel
    {
        /// <summary>
        /// Cached caption texts; null means not loaded yet or the last load failed.
        /// </summary>
        private string _localSettingsDescription;
        private string _localAccept;
        private string _localClose;

        /// <summary>
        /// Starts true; the setter below raises PropertyChanged on every assignment, even when the
        /// value does not change.
        /// </summary>
        private bool notUpdating = true;

        public CommandLineSettingsViewModel()
        {
        }

        #region Public Properties

        /// <summary>
        /// Nothing in this class changes it after construction; other code assigns it through the
        /// setter.
        /// </summary>
        public bool NotUpdating
        {
            get { return notUpdating; }

            set
            {
                notUpdating = value;
                RaisePropertyChanged(() => this.NotUpdating);
            }
        }

        #endregion

        #region UI Properties

        public string localSettingsDescription
        {
            get
            {
                // Only a null cache triggers a lookup, so an empty string returned by a successful
                // call is kept and not fetched again.
                if (_localSettingsDescription == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(4, ref str); // SETTINGS_DESCRIPTION
                    // Any result other than Success leaves the cache null, and the getter returns
                    // null for this read.
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        // str is filled by the call through ref and copied only on Success.
                        _localSettingsDescription = str;
                    }
                }

                return _localSettingsDescription;
            }

            set
            {
                // Replaces the cached text; bindings re-read through the getter, which returns
                // this value unless it is null.
                _localSettingsDescription = value;
                RaisePropertyChanged(() => this.localSettingsDescription);
            }
        }

        public string localAccept
        {
            get
            {
                // Same load-once pattern as localSettingsDescription, with its own resource ID.
                if (_localAccept == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(27, ref str); // SETTINGS_ACCEPT
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localAccept = str;
                    }
                }

                return _localAccept;
            }

            set
            {
                _localAccept = value;
                RaisePropertyChanged(() => this.localAccept);
            }
        }

        public string localClose
        {
            get
            {
                // Same pattern; this ID differs from the one CommandLineHelpViewModel uses for its
                // own Close caption.
                if (_localClose == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(28, ref str); // SETTINGS_CLOSE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localClose = str;
                    }
                }

                return _localClose;
            }

            set
            {
                _localClose = value;
                RaisePropertyChanged(() => this.localClose);
            }
        }

        #endregion
    }

    /// <summary>
    /// ViewModel class for the Help Command windows.
    /// </summary>
    public class CommandLineHelpViewModel : ViewModel
    {
        /// <summary>
        /// Help dialog caption caches; each stays null until its first successful load.
        /// </summary>
        private string _localHelpTitle;
        private string _localHelpSubtitle;
        private string _localHelpCommandLine;
        private string _localHelpSubtitleOption;
        private string _localHelpSubtitleExample;
        private string _localHelpOption;
        private string _localHelpExample;
        private string _localClose;

        public CommandLineHelpViewModel()
        {
        }

        #region UI Properties

        public string localHelpTitle
        {
            get
            {
                // Reading ResourceData creates the shared Resources object on first use, which
                // queries the system through MainViewModel.ApiCommand. If the header it holds is
                // null, this field stays null and the next read asks again.
                if (_localHelpTitle == null)
                {
                    _localHelpTitle = MainViewModel.ResourceData.FlashUtilityHeader;
                }

                return _localHelpTitle;
            }

            set
            {
                // Setting a value replaces the copied header only for this view model;
                // ResourceData itself is not changed.
                _localHelpTitle = value;
                RaisePropertyChanged(() => this.localHelpTitle);
            }
        }

        public string localHelpSubtitle
        {
            get
            {
                // Same load-once pattern as the settings captions: cached only on Success, retried
                // while null.
                if (_localHelpSubtitle == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(33, ref str); // HELP_SUBTITLE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpSubtitle = str;
                    }
                }

                return _localHelpSubtitle;
            }

            set
            {
                _localHelpSubtitle = value;
                RaisePropertyChanged(() => this.localHelpSubtitle);
            }
        }


        public string localHelpCommandLine
        {
            get
            {
                if (_localHelpCommandLine == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(34, ref str); // HELP_CMDLINE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpCommandLine = str;
                    }
                }

                return _localHelpCommandLine;
            }

            set
            {
                _localHelpCommandLine = value;
                RaisePropertyChanged(() => this.localHelpCommandLine);
            }
        }

        public string localHelpSubtitleOption
        {
            get
            {
                // The option subtitle and option body use IDs 35 and 36, while the example
                // subtitle and body use 37 and 38.
                if (_localHelpSubtitleOption == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(35, ref str); // HELP_SUBTITLE_OPTION
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpSubtitleOption = str;
                    }
                }

                return _localHelpSubtitleOption;
            }

            set
            {
                _localHelpSubtitleOption = value;
                RaisePropertyChanged(() => this.localHelpSubtitleOption);
            }
        }

        public string localHelpSubtitleExample
        {
            get
            {
                // Loaded once like the others; a failed lookup returns null to the binding for
                // this read.
                if (_localHelpSubtitleExample == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(37, ref str); // HELP_SUBTITLE_EXAMPLE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpSubtitleExample = str;
                    }
                }

                return _localHelpSubtitleExample;
            }

            set
            {
                _localHelpSubtitleExample = value;
                RaisePropertyChanged(() => this.localHelpSubtitleExample);
            }
        }

        public string localHelpOption
        {
            get
            {
                if (_localHelpOption == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(36, ref str); // HELP_OPTION
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpOption = str;
                    }
                }

                return _localHelpOption;
            }

            set
            {
                _localHelpOption = value;
                RaisePropertyChanged(() => this.localHelpOption);
            }
        }

        public string localHelpExample
        {
            get
            {
                if (_localHelpExample == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(38, ref str); // HELP_EXAMPLE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localHelpExample = str;
                    }
                }

                return _localHelpExample;
            }

            set
            {
                // Assigning null here clears the cache, so the next read repeats the resource
                // lookup.
                _localHelpExample = value;
                RaisePropertyChanged(() => this.localHelpExample);
            }
        }

        public string localClose
        {
            get
            {
                // Unlike the settings dialog's Close caption, this one reads ID 11.
                if (_localClose == null)
                {
                    var str = default(string);
                    var err = Commands.GetStringResource(11, ref str); // GENERAL_CLOSE
                    if (err == (uint)ApplicationExitCode.Success)
                    {
                        _localClose = str;
                    }
                }

                return _localClose;
            }

            set
            {
                _localClose = value;
                RaisePropertyChanged(() => this.localClose);
            }
        }

        #endregion
    }
}
