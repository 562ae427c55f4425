/*
 * Implements the WPF ICommand interface by forwarding Execute and CanExecute to delegates passed
 * in by the caller, so view models can expose methods as bindable commands. CanExecuteChanged is
 * routed to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute on its own input and
 * focus cues rather than on explicit notifications.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace CCTNextGen
{
    class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;


        /// <summary>
        /// Leaves _canExecute null, so the command is always executable; unlike the two-argument
        /// constructor it does not reject a null execute.
        /// </summary>
        public RelayCommand(Action<object> execute) 
        {
            _execute = execute;
        }
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            return _canExecute == null ? true : _canExecute(parameters); ;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameters)
        {
            _execute(parameters);
        }
    }
}
