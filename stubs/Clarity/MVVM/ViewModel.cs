// Stand-in for the maker's Clarity control library (assembly Clarity): the MVVM base class that the
// GUI's view models derive from.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Torritix.Clarity.MVVM
{
    /// <summary>
    /// Base class of the view models: raises PropertyChanged for a property named by a lambda.
    /// </summary>
    public abstract class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property that the expression reads, as in
        /// RaisePropertyChanged(() => this.Name).
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>
        /// An empty name tells bindings that every property of this object may have changed.
        /// </summary>
        protected void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }

        private void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
