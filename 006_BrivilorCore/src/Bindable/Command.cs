using System;
using System.Linq.Expressions;
using Brivilor.Core.Extensions;

namespace Brivilor.Core.Bindable {
    public sealed class Command<T>: Command {
        #region Constructors

        /// <summary>
        /// The argument is cast to T, so a parameter of another type throws at execution time. A
        /// null parameter works only when T accepts null.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute((T) o)) {
            if (execute == null) {
                throw new ArgumentNullException(nameof(execute));
            }
        }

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
