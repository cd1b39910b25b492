/*
 * Builds the application's resources and startup behavior. The constructor merges the shared
 * control library and global styles, then stacks localization string dictionaries on top, then
 * sets the default message box title, icon and button captions from those strings. WPF looks up a
 * key in the last matching merged dictionary first, so every dictionary added later overrides the
 * keys of earlier ones. OnStartup shows the main window and reports failures through
 * MainViewModel.ApplicationError. OnExit cleans up power status watches and then raises
 * OnShutdown. Static helpers look up strings and typed resources in the current application's
 * resources and show alerts built from them.
 */
using System;
using System.Threading;
using System.Windows;
using Torritix.Clarity.Controls;
using Torritix.FlashUtility.Core;
using Torritix.FlashUtility.GUI.ViewModels;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Media;

namespace Torritix.FlashUtility.GUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        #region ReturnCodes
        /// <summary>
        /// Each member has an explicit value, so each code maps to a fixed integer.
        /// </summary>
        public enum ReturnCodes
        {
            Normal = 0,
            RebootRequired = 1,
            FatalError = 2,
            Error = 3,
            InvalidSystem = 4
        }
        #endregion ReturnCodes

        /// <summary>
        /// Raised by OnExit after the power status watches are cleaned up; being a public static
        /// field, any code can add or replace handlers.
        /// </summary>
        public static EventHandler<EventArgs> OnShutdown;

        /// <summary>
        /// Assigned in OnStartup, which runs on the UI thread, so it holds that thread's
        /// dispatcher.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;

        //Constructor
        public App()
        {
            // Replacing Resources discards any earlier dictionary, so the merge order below fully
            // decides which value a key resolves to.
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("/Clarity;component/ResourceLibrary.xaml", UriKind.Relative) });
            Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(("/Resources/Styles/Global.xaml"), UriKind.Relative) });

            // BIOS Updater check before reading things
            try
            {
                // The discard only evaluates the ApiCommand getter for its side effects, and any
                // exception it throws is dropped so that construction goes on.
                _ = MainViewModel.ApiCommand;
            }
            catch
            {
            }


            // Must run before the FindResource calls below, because FindResource throws when a key
            // is missing and these keys come from the string files.
            SetupLocalization();


            // "as" yields null when a resource exists but has another type, so a caption can end
            // up null without an exception.
            Torritix_MessageBox.DefaultTitle = FindResource("localApplicationTitle") as string;
            Torritix_MessageBox.DefaultIcon = FindResource("productIcon") as ImageSource;
            Torritix_MessageBox.OkText = FindResource("localOKButton") as string;
            Torritix_MessageBox.CancelText = FindResource("localCancelButton") as string;            
            Torritix_MessageBox.YesText = FindResource("localYesButton") as string;
            Torritix_MessageBox.NoText = FindResource("localNoButton") as string;

        }
   
        #region //App Localization Methods

        /// <summary>
        /// Always false, so TryLoadResources always reads the Torritix folder.
        /// </summary>
        public static bool IsOEM
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Stacks up to three layers, from general to specific. A setting of "de-AT" loads default,
        /// then "de", then "de-at". An empty setting under an en-US UI culture loads default, "en",
        /// "en-us". A setting of "fr" loads only default and "fr".
        /// </summary>
        private void SetupLocalization()
        {
            // Load all the basic default language resource file
            // Now check the per specific thread resource and use that to overide the default resource
            TryLoadResources("default");

            string twoLetterLanguage = UserSettings.Default.Language;

            // Use the thread UI culture if none provided
            if (string.IsNullOrEmpty(twoLetterLanguage))
            {
                // For example, an en-US UI culture gives "en".
                twoLetterLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            }
            else if (twoLetterLanguage.Contains("-"))
            {
                // Keeps only the text before the first dash, so "pt-BR" becomes "pt".
                twoLetterLanguage = twoLetterLanguage.Split('-')[0];
            }

            TryLoadResources(twoLetterLanguage);

            // Read again because the variable now holds the neutral form, and the third layer
            // needs the full culture name.
            twoLetterLanguage = UserSettings.Default.Language;

            if (string.IsNullOrEmpty(twoLetterLanguage))
            {
                // Name includes the region, for example "en-US"; the invariant culture's name is
                // empty and so skips the third layer.
                twoLetterLanguage = Thread.CurrentThread.CurrentUICulture.Name;
            }

            // A name without a dash would only reload the file already loaded as the second layer.
            if (twoLetterLanguage.Contains("-"))
            {
                TryLoadResources(twoLetterLanguage);
            }
        }

        /// <summary>
        /// Makes two independent attempts: the shared strings file, then the vendor-folder file,
        /// which overrides it. Each attempt fails on its own, leaving the dictionaries already
        /// merged in effect.
        /// </summary>
        protected void TryLoadResources(string name)
        {
            // The name is lowercased, so "de-AT" maps to "/Resources/Strings/de-at.xaml".
            string uri = string.Format("/Resources/Strings/{0}.xaml", name.ToLower());

            // first default global language settings
            try
            {
                Uri fileUri = new Uri(uri, UriKind.Relative);

                // A siteoforigin pack URI resolves the file against the application's launch
                // location instead of its embedded resources.
                if (InternalSettings.Default.ExternalLocalizationData)
                {
                    fileUri = new Uri("pack://siteoforigin:,,," + uri, UriKind.Absolute);
                }
                    

                // Setting Source loads the XAML at once, so a missing or broken file throws before
                // Add and no empty dictionary is merged.
                Resources.MergedDictionaries.Add(new ResourceDictionary { Source = fileUri });
            }
            catch
            {
            }



            // check if there is oem file available; this will overide the default programmic text messages
            if(IsOEM == true)
            {
                uri = string.Format("/Resources/Strings/OEM/{0}.xaml", name.ToLower());

                
            }
            else
            {
                // Added after the shared file for the same name, so its keys win.
                uri = string.Format("/Resources/Strings/Torritix/{0}.xaml", name.ToLower());

            }

            
            
            

            try
            {
                Uri fileUri = new Uri(uri, UriKind.Relative);

                if (InternalSettings.Default.ExternalLocalizationData)
                {
                    fileUri = new Uri("pack://siteoforigin:,,," + uri, UriKind.Absolute);
                }
                    

                Resources.MergedDictionaries.Add(new ResourceDictionary { Source = fileUri });
            }
            catch
            {
            }
        }

        #endregion App Localization Methods

        #region protected functions : On Startup/OnExit

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // OnStartup runs on the UI thread, so CurrentDispatcher here is that thread's
            // dispatcher.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            try
            {
                // Call the GUI Main Call, always the first window method
                MainWindow window = new MainWindow();
                window.Show();

            }
            catch (Exception exceptionthrown)
            {
                // Any exception from building or showing the main window is passed on with the
                // code "GUI-A1".
                MainViewModel.ApplicationError(exceptionthrown, "GUI-A1", ApplicationErrorType.Error, false);
            }
        }

        /// <summary>
        /// The base handler runs first, then watch cleanup, then the shutdown event.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);

            //Clean up Power Status Watch 
            MainViewModel.ApiCommand.CleanupPowerStatusWatches();

            // The field is null when no handler has been attached.
            if (OnShutdown != null)
                OnShutdown(this, new EventArgs());
        }
        #endregion protected functions : On Startup/OnExit
        #region Show Torritix_MessageBox
        /// <summary>
        /// Picks the title from the icon type. Error uses localError, Information uses
        /// localInformation, and Question or Exclamation uses localWarning. Because Warning, Stop,
        /// Hand and Asterisk share values with those members, only None keeps the empty title.
        /// TryFindResource returns null for a missing key, so the title can also be null.
        /// </summary>
        public static void ShowWindowAlertText(string text, MessageBoxImage msgBoxType = MessageBoxImage.Exclamation)
        {
            string title = string.Empty;                       
          
            switch (msgBoxType)
            {
                case MessageBoxImage.Error:
                    title = Current.TryFindResource("localError") as string;
                    break;

                case MessageBoxImage.Information:
                    title = Current.TryFindResource("localInformation") as string;
                    break;

                case MessageBoxImage.Question:
                case MessageBoxImage.Exclamation:
                    title = Current.TryFindResource("localWarning") as string;
                    break;
            }

            Torritix_MessageBox.Show(title, text, MessageBoxButton.OK, msgBoxType);
        }

        /// <summary>
        /// A key that is missing, not a string, or maps to an empty string shows nothing at all.
        /// </summary>
        public static void ShowWindowAlert(string resourceKey, MessageBoxImage msgBoxType = MessageBoxImage.Exclamation)
        {
            string text = Current.TryFindResource(resourceKey) as string;

            if (!string.IsNullOrEmpty(text))
            {
                App.ShowWindowAlertText(text, msgBoxType);
            }               
        }
        #endregion Show Torritix_MessageBox

        #region Resource Loader
        /// <summary>
        /// Returns null when the key is missing or the value is not of type T.
        /// </summary>
        public static T TryLoadResource<T> (string resourceId) where T : class
        {            
            T t = Current.TryFindResource(resourceId) as T;           
            return t;
        }

        /// <summary>
        /// Unlike TryLoadResource, this throws when the key is missing, and throws
        /// InvalidCastException when the value is not a T.
        /// </summary>
        public static T LoadResource<T> (string resourceId)
        {
            T t = (T)Current.FindResource(resourceId);
            return t;
        }
        #endregion Resource Loader
    }
}
