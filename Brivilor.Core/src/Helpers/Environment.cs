using System;

namespace Brivilor.Core.Helpers {
    /// <summary>
    /// Index défnissant l'environnement dans lequel s'exécute l'appliquation
    /// </summary>
    public enum Environment {
        /// <summary>
        /// Development is 0, so an unset value defaults to it.
        /// </summary>
        Development,
        Staging,
        Production
    }

}
