using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Brivilor.Core.Validation;

namespace Brivilor.Core.Bindable {
    /// <summary>
    /// Modèle bindable de base : notifie ses changements de propriété et porte sa validation.
    /// </summary>
    public class BaseModel: ValidationContainer, INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Affecte la valeur et notifie le changement ; renvoie false si la valeur est inchangée.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null, Action onChanged = null) {
            if (EqualityComparer<T>.Default.Equals(field, value)) {
                return false;
            }
            field = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
