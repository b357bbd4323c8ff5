namespace Brivilor.Core.Bindable {
    /// <summary>
    /// Modèle de vue de base.
    /// </summary>
    public class BaseViewModel: BaseModel {

        /// <summary>
        /// Valeurs pour la propriété <see cref="IsBusy"/>.
        /// </summary>
        private bool _IsBusy;
        /// <summary>
        /// Obtient ou définit une valeur qui indique si un traitement est en cours.
        /// </summary>
        public bool IsBusy {
            get { return _IsBusy; }
            // Set through this property rather than _IsBusy so that the change goes through
            // SetProperty.
            set { SetProperty(ref _IsBusy, value); }
        }

        /// <summary>
        /// Valeur pour la propriété <see cref="Title"/>.
        /// </summary>
        private string _Title;
        /// <summary>
        /// Obtient ou définit le titre de la page.
        /// </summary>
        public string Title {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }
    }
}
