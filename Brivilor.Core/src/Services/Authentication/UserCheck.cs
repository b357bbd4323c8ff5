namespace Brivilor.Core.Services.Authentication {
    /// <summary>
    /// Enumération du résultat de la gestion du token
    /// </summary>
    public enum UserCheck { 
        /// <summary>
        /// Utilisateur non enregistré
        /// </summary>
        NotRegistered =0,

        /// <summary>
        /// Utilisateur pas encore validé
        /// </summary>
        NotValidated =1,

        /// <summary>
        /// Utilisateur dont l'email n'a pas encore été validé
        /// </summary>
        NotEmailValited,

        /// <summary>
        /// Utilisateur validé
        /// </summary>
        Validated,
        /// <summary>
        /// Expired and Error have no explicit value and follow Validated, taking 4 and 5.
        /// NotEmailValited is 2 and Validated is 3.
        /// </summary>
        Expired, 
        Error
    }
}
