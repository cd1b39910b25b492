/*
 * Turns an UpdateStatus value into the localized text shown for it, for one-way WPF bindings.
 * Convert looks the text up through App.LoadResource by a key chosen per status. ConvertBack
 * always throws, so the converter only suits bindings that never push values back to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Torritix.FlashUtility.GUI.ViewModels;

namespace Torritix.FlashUtility.GUI.Converters
{
    [ValueConversion(typeof(int), typeof(string))]
    public class ComponentUpdateStatusTypeToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Get the current result type from the ordinal value:
            var str = string.Empty;
            // A null value skips the lookup and yields the empty string.
            if (value != null)
            {
                // An exception thrown while loading a resource is caught below, so the result
                // stays the empty string rather than failing the binding.
                try
                {
                    // The as-cast gives null for anything that is not an UpdateStatus. Null, or a
                    // status without a case below, matches nothing and leaves str empty.
                    switch (value as UpdateStatus?)
                    {
                        case UpdateStatus.Loaded:
                            str = App.LoadResource<string>("localUpdateStatusLoaded");
                            break;
                        case UpdateStatus.NotAttempted:
                            str = App.LoadResource<string>("localUpdateStatusNotAttempted");
                            break;
                        case UpdateStatus.Processing:
                            str = App.LoadResource<string>("localUpdateStatusProcessing");
                            break;
                        case UpdateStatus.Updated:
                            str = App.LoadResource<string>("localUpdateStatusUpdated");
                            break;
                        case UpdateStatus.Skipped:
                            str = App.LoadResource<string>("localUpdateStatusSkipped");
                            break;
                        case UpdateStatus.Failed:
                            str = App.LoadResource<string>("localUpdateStatusFailed");
                            break;
                        case UpdateStatus.Warning:
                            str = App.LoadResource<string>("localUpdateStatusWarning");
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            return str;
        }

        /// <summary>
        /// One way value converter, no ConvertBack implementation.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="targetType">Type to convert to</param>
        /// <param name="parameter">Converter parameter</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>A <see cref="System.NotImplementedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reached whenever the binding tries to write a target value back, as in TwoWay or
            // OneWayToSource mode.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
