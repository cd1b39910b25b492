// Stand-in for the maker's Clarity control library (assembly Clarity): the command that the GUI's
// view models hand to their buttons.
using System;
using System.Windows.Input;

namespace Torritix.Clarity.MVVM
{
    /// <summary>
    /// An ICommand that runs an Action, enabled while its Func&lt;bool&gt; answers true.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private readonly bool _isAutomaticRequeryDisabled;

        public DelegateCommand(Action execute)
            : this(execute, null, false)
        {
        }

        /// <summary>
        /// Unless automatic requery is disabled, WPF's CommandManager asks CanExecute again
        /// whenever it suggests a requery (input, focus, or CommandManager.InvalidateRequerySuggested).
        /// </summary>
        public DelegateCommand(Action execute, Func<bool> canExecute, bool isAutomaticRequeryDisabled)
        {
            _execute = execute;
            _canExecute = canExecute;
            _isAutomaticRequeryDisabled = isAutomaticRequeryDisabled;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (!_isAutomaticRequeryDisabled)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (!_isAutomaticRequeryDisabled)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
