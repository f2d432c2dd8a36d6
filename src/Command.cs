/*
 * Wraps an action and an optional predicate as a WPF command. CanExecute returns true when no
 * predicate was given, and Execute passes the parameter straight to the action.
 */
using System;
using System.Windows.Input;

namespace NewEC
{
    /// <summary>
    /// An ICommand from two delegates; the buttons re-ask CanExecute whenever WPF suggests it.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public Command(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Handlers go to the static CommandManager.RequerySuggested event, so every global requery
        /// reaches them, not just changes that concern this command.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
