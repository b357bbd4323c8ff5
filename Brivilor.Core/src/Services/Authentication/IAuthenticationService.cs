using System.Threading.Tasks;
using System;
using Brivilor.Core.Models.Authentication;
using Brivilor.Core.Services.Http;

namespace Brivilor.Core.Services.Authentication {
    /// <summary>
    /// Every timeoutDelay defaults to TimeSpan.Zero, so an implementation must decide what a zero
    /// delay means. DecodeAccessToken returns a flag with the decoded text, and
    /// GetUserFromDecodedToken takes that text, so they are called in that order. LoginUserToken is
    /// synchronous, unlike the other sign-in calls.
    /// </summary>
    public interface IAuthenticationService {
        /// <summary>
        /// Permet de connecter l'utilisateur
        /// </summary>
        /// <param name="login">Login utilisateur</param>
        /// <param name="password">Mot de passe</param>
        Task<ApiRequest<IUser>> Login(string login, string password, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Permet de créer un nouvel utilisateur
        /// </summary>
        /// <param name="user">Utilisateur</param>
        Task<ApiRequest<IUser>> Create(UserRegistrationModel user, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Permet d'indiquer si un utilisteur existe déjà ou pas
        /// </summary>
        /// <param name="login">Login à vérifier</param>
        Task<ApiRequest<bool>> UserExists(string login, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Permet d'indiquer qu'il faut renvoyer un email de validation ou non
        /// </summary>
        Task<ApiRequest<object>> ResendValidationEmail(TimeSpan timeoutDelay = default);

        /// <summary>
        /// Permet d'obtenir un mot de passe
        /// </summary>
        /// <param name="login">Login de l'utilisateur</param>
        Task<ApiRequest<object>> ForgottenPassword(string login, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Obtient le refresh token
        /// </summary>
        /// <param name="refreshToken">Token de rafraichissement</param>
        Task<ApiRequest<IUser>> RefreshToken(string refreshToken, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Décode le token et renvoi la valeur décodée
        /// </summary>
        /// <param name="accessToken">Token à décoder</param>
        (bool, string) DecodeAccessToken(string accessToken);

        /// <summary>
        /// Obtient un utilisateur à partir d'un token décodé
        /// </summary>
        /// <param name="decodedAccessToken">Token à utiliser</param>
        IUser GetUserFromDecodedToken(string decodedAccessToken);

        /// <summary>
        /// Permet de vérifier l'utilisateur actuellement connecté
        /// </summary>
        Task<UserCheck> CheckUser();

        /// <summary>
        /// Permet de vérifier l'utilisateur actuellement connecté
        /// </summary>
        /// <param name="accessToken">Token a utiliser pour vérification</param>
        /// <param name="refreshToken">Token pour le rafraichissement</param>
        Task<UserCheck> CheckUser(string accessToken, string refreshToken);

        /// <summary>
        /// Obtient un utilisateur Apple
        /// </summary>
        /// <param name="appleUserInfo">Utilisateur apple dictionary</param>
        Task<ApiRequest<bool>> GetAppleUser(System.Collections.Generic.Dictionary<string, object> appleUserInfo, TimeSpan timeoutDelay = default);

        /// <summary>
        /// Determine si l'email de l'utilisateur a été véririfé
        /// </summary>
        /// <param name="timeoutDelay">Timeout de la requete</param>
        Task<bool> UserEmailVerified(TimeSpan timeoutDelay = default);

        /// <summary>
        /// Permet de connecte l'utilisateur avec ses tokens d'accès
        /// </summary>
        /// <param name="accessToken">Token d'accès</param>
        /// <param name="refrefhToken">Token de raffraichissement</param>
        /// <param name="refresh">Indique qu'il faut raffraichir le token ou pas</param>
        ApiRequest<IUser> LoginUserToken(string accessToken, string refrefhToken, bool refresh = false);

        /// <summary>
        /// Permet de récupérer l'url de redirection vers un fournisseur d'identité
        /// </summary>
        /// <param name="platform">Plateforme</param>
        /// <param name="provider">Fournisseur d'identité</param>
        /// <returns>L'url généré pour la connexion avec un fournisseur d'identité</returns>
        public string GetProviderRedirectUrl(string platform, string provider);
    }
}
