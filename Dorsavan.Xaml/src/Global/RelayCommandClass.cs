/*
 * ICommand that forwards Execute to a stored action and CanExecute to an optional predicate. A
 * missing predicate counts as always executable. CanExecuteChanged subscribes handlers to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute when the command manager suggests
 * a requery and not through an explicit raise.
 */
using System;
using System.Windows.Input;

namespace Dorsavan.Xaml.Global
{

    public class RelayCommandClass: ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        private bool canExecuteCache;

        #region Constructors

        public RelayCommandClass()
        {}

        public RelayCommandClass(Action<object> execute)
            : this(execute, null)
        {}

        public RelayCommandClass(Action<object> execute, Predicate<object> canExecute)
        {
            // A null action is rejected at construction rather than on the first Execute.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate this returns true for any parameter, null included.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Adding or removing a handler forwards it to the static CommandManager.RequerySuggested
        /// event, so this instance keeps no handler list of its own.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        #endregion
    }
}
