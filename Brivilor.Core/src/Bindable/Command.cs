/*
 * Wraps delegates as an ICommand for UI binding: Execute calls the stored action, and CanExecute
 * asks the optional predicate. The generic subclass casts the untyped parameter to T and forwards
 * it to typed delegates.
 */
using System;
using System.Linq.Expressions;
using Brivilor.Core.Extensions;

namespace Brivilor.Core.Bindable {
    /// <summary>
    /// Commande bindable : exécute une action, si la condition (facultative) le permet.
    /// </summary>
    public class Command: System.Windows.Input.ICommand {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public Command(Action<object> execute) : this(execute, null) {
        }

        public Command(Action<object> execute, Func<object, bool> canExecute) {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) {
            // Without a predicate the command is always executable.
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter) {
            _execute(parameter);
        }
    }

    public sealed class Command<T>: Command {
        #region Constructors

        /// <summary>
        /// The lambda only captures execute and runs later, so the null check after the base call
        /// still throws during construction.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute((T) o)) {
            if (execute == null) {
                throw new ArgumentNullException(nameof(execute));
            }
        }

        /// <summary>
        /// A parameter that is not a T makes the cast throw when the command runs, not when it is
        /// built; a null parameter also fails when T is a value type.
        /// </summary>
        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute((T)o), o => canExecute((T)o)) {
            if (execute == null) {
                throw new ArgumentNullException(nameof(execute));
            }
            if (canExecute == null) {
                throw new ArgumentNullException(nameof(canExecute));
            }
        }

        #endregion
    }
}
