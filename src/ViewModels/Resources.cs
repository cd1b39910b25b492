/*
 * Holds a snapshot of system and branding strings read once, when the object is built, from
 * MainViewModel.ApiCommand. Each value is trimmed when it is non-empty and then stored through a
 * private setter, so nothing outside the class can change it afterwards.
 * MainViewModel.ResourceData keeps a single shared instance. Construction calls the API seven
 * times in a fixed order, and it also creates ApiCommand if that does not exist yet.
 */
using System;
using Torritix.FlashUtility.Core;

namespace Torritix.FlashUtility.GUI.ViewModels
{
    /// <summary>
    /// Container of resource data for the GUI.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Empty-string defaults are all overwritten by Initialize, with null if an API call
        /// returns null.
        /// </summary>
        private string _modelName = string.Empty;
        private string _biosVersion = string.Empty;
        private string _modelNumber = string.Empty;
        private string _serviceTag = string.Empty;
        private string _applicationTitle = string.Empty;
        private string _flashUtilityHeader = string.Empty;
        private string _flashUtilityDescription = string.Empty;

        /// <summary>
        /// Contructor for the Resources
        /// </summary>
        public Resources()
        {
            // All values are fetched here, so building this object costs seven API calls; there is
            // no later refresh.
            Initialize();
        }

        private void Initialize()
        {
            string value = string.Empty;

            // ModelName
            value = MainViewModel.ApiCommand.GetSystemModelName();
            // Null and empty results skip Trim, which would throw on null, and are stored
            // unchanged; for example "  A12  " becomes "A12".
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            this.ModelName = value;

            // BiosVersion
            value = MainViewModel.ApiCommand.GetBiosVersion();
            // Same trim-if-present rule for each of the remaining values.
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            this.BiosVersion = value;

            // Model Number
            value = MainViewModel.ApiCommand.GetModelNumber();
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            this.ModelNumber = value;


            // Service Tag
            value = MainViewModel.ApiCommand.GetSystemServiceTag();
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            this.ServiceTag = value;


            // Application Title
            value = MainViewModel.ApiCommand.GetApplicationTitle();
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            // This title is separate from MainViewModel.ApplicationTitle, which reads string
            // resource 1 instead.
            this.ApplicationTitle = value;

            // Flash Utility Header
            value = MainViewModel.ApiCommand.GetFlashUtilityHeader();
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            // CommandLineHelpViewModel copies this header as its help title.
            this.FlashUtilityHeader = value;

            // Flash Utility Description
            value = MainViewModel.ApiCommand.GetFlashUtilityDescription();
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }
            // Description is the last call; an exception from any earlier call stops construction
            // before the later values are read.
            this.FlashUtilityDescription = value;
        }

        /// <summary>
        /// Property for the Model Name.
        /// </summary>
        public string ModelName
        {
            get { return _modelName; }
            // Private setters: only Initialize assigns these, so callers see the construction-time
            // values.
            private set
            {
                _modelName = value;
            }
        }

        /// <summary>
        /// Property for the BIOS version.
        /// </summary>
        public string BiosVersion
        {
            get { return _biosVersion; }
            private set
            {
                _biosVersion = value;
            }
        }

        /// <summary>
        /// Property for the Model Number.
        /// </summary>
        public string ModelNumber
        {
            get { return _modelNumber; }
            private set
            {
                _modelNumber = value;
            }
        }

        /// <summary>
        /// Property for the Service Tag
        /// </summary>
        public string ServiceTag
        {
            get { return _serviceTag; }
            private set
            {
                _serviceTag = value;
            }
        }

        /// <summary>
        /// Property for the Application Title.
        /// </summary>
        public string ApplicationTitle
        {
            get { return _applicationTitle; }
            private set
            {
                _applicationTitle = value;
            }
        }

        /// <summary>
        /// Property for the Flash Utility header.
        /// </summary>
        public string FlashUtilityHeader
        {
            get { return _flashUtilityHeader; }
            private set
            {
                _flashUtilityHeader = value;
            }
        }

        /// <summary>
        /// Property for the Flash Utility description.
        /// </summary>
        public string FlashUtilityDescription
        {
            get { return _flashUtilityDescription; }
            private set
            {
                _flashUtilityDescription = value;
            }
        }
    }
}
