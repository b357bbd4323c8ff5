/*
 * Registers an empty module initializer on the Generated class and serves the authentication
 * interface. The initializer's attributes make the runtime call it when the module initializes and
 * ask the trimmer to keep every member of Generated, which includes the nested client classes
 * declared in the other parts of this partial class. The authentication client covers login, a
 * user-exists check, registration, email validation, password reset and change, AppleBackForMobile
 * with its data dictionary and redirect flag, reading and updating user info, and changing the
 * profile image. Interface calls reach the explicit implementations, which read their own copies
 * of the type arrays.
 */
#pragma warning disable
using Brivilor.Common.Services.Authentication;
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using global::Refit;
    
    /// <inheritdoc />
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::Brivilor.CommonRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static partial class Generated
    {
        /// <inheritdoc />
        [global::System.Runtime.CompilerServices.ModuleInitializer]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(Generated))]
        public static void Initialize() { }
        
        /// <summary>
        /// BrivilorCommonServicesAuthenticationIRefitAuthent is the IRefitAuthent implementation
        /// Refit returns. Every method follows the same steps. It packs the arguments into an
        /// object array and asks the IRequestBuilder for the request function registered under the
        /// method name and parameter types. It then runs that function against Client and casts the
        /// result to the typed task. The attributes keep the class out of coverage reports, make
        /// the debugger step over it and hide it from IntelliSense.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesAuthenticationIRefitAuthent
            : global::Brivilor.Common.Services.Authentication.IRefitAuthent
        {
            /// <summary>
            /// Request builder read by all twenty-two method bodies; fixed at construction.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesAuthenticationIRefitAuthent(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client every authentication request goes through, stored as given.
                Client = client;
                // Private to the method bodies.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> Login(global::System.Collections.Generic.Dictionary<string, object> data, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The login data dictionary in slot zero and the token in slot one; the dictionary
                // goes in as given.
                var ______arguments = new object[] { data, cancellationToken };
                // Keyed by "Login" and (Dictionary<string, object>, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Login", ______argumentTypes);
                try
                {
                    // The content is a string.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from invoking or awaiting the function go back to the caller from
                    // here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> UserExists(string email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The email string in slot zero.
                var ______arguments = new object[] { email, cancellationToken };
                // (string, CancellationToken); ForgottenPassword has the same list, so the names
                // separate the two.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UserExists", ______argumentTypes0);
                try
                {
                    // The content is a bool.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> CreateUser(global::Brivilor.Core.Models.Authentication.UserRegistrationModel user, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The registration model in slot zero.
                var ______arguments = new object[] { user, cancellationToken };
                // Keyed by "CreateUser" with UserRegistrationModel.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateUser", ______argumentTypes1);
                try
                {
                    // Untyped object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> ResendValidationEmail(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The token is the only argument.
                var ______arguments = new object[] { cancellationToken };
                // Token-only key; GetUsertInfo shares the list, so the name separates them.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ResendValidationEmail", ______argumentTypes2);
                try
                {
                    // object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> ValidationEmail(string userId, string code, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // userId in slot zero and code in slot one. Both are strings, so the type list
                // cannot catch them swapped.
                var ______arguments = new object[] { userId, code, cancellationToken };
                // (string, string, CancellationToken) under "ValidationEmail".
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ValidationEmail", ______argumentTypes3);
                try
                {
                    // object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> ForgottenPassword(string userMail, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The email address in slot zero.
                var ______arguments = new object[] { userMail, cancellationToken };
                // Keyed by "ForgottenPassword", with the same list as UserExists.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ForgottenPassword", ______argumentTypes4);
                try
                {
                    // object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> ValidationChangePassword(string userId, string code, string password, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // userId, code, password, token. A call ValidationChangePassword(u, c, p, token)
                // gives [u, c, p, token]; all three are strings, so order alone decides which is
                // which.
                var ______arguments = new object[] { userId, code, password, cancellationToken };
                // (string, string, string, CancellationToken), the only three-string list here.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ValidationChangePassword", ______argumentTypes5);
                try
                {
                    // object content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> AppleBackForMobile(global::System.Collections.Generic.Dictionary<string, object> data, bool redirect, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The data dictionary, the boxed redirect flag, then the token.
                var ______arguments = new object[] { data, redirect, cancellationToken };
                // ______argumentTypes6 adds a bool after the dictionary, which sets this lookup
                // apart from Login's by type as well as by name.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AppleBackForMobile", ______argumentTypes6);
                try
                {
                    // string content, like Login.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> GetUsertInfo(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The token is the only argument.
                var ______arguments = new object[] { cancellationToken };
                // "GetUsertInfo" is spelt as the interface declares it; the lookup needs this
                // exact string.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetUsertInfo", ______argumentTypes7);
                try
                {
                    // string content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> UpdateUser(global::Brivilor.Core.Models.Authentication.UserInfo User, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The UserInfo model in slot zero.
                var ______arguments = new object[] { User, cancellationToken };
                // Keyed by "UpdateUser" with UserInfo.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateUser", ______argumentTypes8);
                try
                {
                    // string content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> ChangePassword(global::Brivilor.Core.Models.Authentication.ChangePassword password, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The parameter is named password but holds the ChangePassword model, which takes
                // slot zero.
                var ______arguments = new object[] { password, cancellationToken };
                // The model type shares its name with the method, but the key still pairs the name
                // "ChangePassword" with the model's type.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ChangePassword", ______argumentTypes9);
                try
                {
                    // string content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<string>> ChangeProfilImage(global::System.Guid newImageId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The new image id, a boxed Guid, in slot zero.
                var ______arguments = new object[] { newImageId, cancellationToken };
                // (Guid, CancellationToken), the only Guid-taking list here.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ChangeProfilImage", ______argumentTypes10);
                try
                {
                    // string content.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the image change go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for Login, reading ______argumentTypes11.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.Login(global::System.Collections.Generic.Dictionary<string, object> data, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Dictionary then token, as in the public form.
                var ______arguments = new object[] { data, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("Login", ______argumentTypes11);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for UserExists, reading ______argumentTypes12.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.UserExists(string email, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { email, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UserExists", ______argumentTypes12);
                try
                {
                    // bool content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for CreateUser, reading ______argumentTypes13.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.CreateUser(global::Brivilor.Core.Models.Authentication.UserRegistrationModel user, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Registration model then token.
                var ______arguments = new object[] { user, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("CreateUser", ______argumentTypes13);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ResendValidationEmail, reading ______argumentTypes14, a
            /// token-only list.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ResendValidationEmail(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // Same name and list as the public form, so both resolve one request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ResendValidationEmail", ______argumentTypes14);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ValidationEmail, reading ______argumentTypes15.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ValidationEmail(string userId, string code, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // userId before code, as in the public form; the types would not catch a swap.
                var ______arguments = new object[] { userId, code, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ValidationEmail", ______argumentTypes15);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ForgottenPassword, reading ______argumentTypes16.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ForgottenPassword(string userMail, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { userMail, cancellationToken };
                // Only the name separates this lookup from UserExists's.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ForgottenPassword", ______argumentTypes16);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ValidationChangePassword, reading ______argumentTypes17.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ValidationChangePassword(string userId, string code, string password, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same userId, code, password order as the public form.
                var ______arguments = new object[] { userId, code, password, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ValidationChangePassword", ______argumentTypes17);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AppleBackForMobile, reading ______argumentTypes18.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.AppleBackForMobile(global::System.Collections.Generic.Dictionary<string, object> data, bool redirect, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Dictionary, flag, token, as in the public form.
                var ______arguments = new object[] { data, redirect, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AppleBackForMobile", ______argumentTypes18);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetUsertInfo, reading ______argumentTypes19.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.GetUsertInfo(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // Token-only key under the name as spelt in the interface.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetUsertInfo", ______argumentTypes19);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for UpdateUser, reading ______argumentTypes20.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.UpdateUser(global::Brivilor.Core.Models.Authentication.UserInfo User, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { User, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UpdateUser", ______argumentTypes20);
                try
                {
                    // string content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ChangePassword, reading ______argumentTypes21.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ChangePassword(global::Brivilor.Core.Models.Authentication.ChangePassword password, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The ChangePassword model then the token.
                var ______arguments = new object[] { password, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ChangePassword", ______argumentTypes21);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for ChangeProfilImage, reading ______argumentTypes22.
            /// </summary>
            async Task<global::Refit.ApiResponse<string>> global::Brivilor.Common.Services.Authentication.IRefitAuthent.ChangeProfilImage(global::System.Guid newImageId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Image Guid then token.
                var ______arguments = new object[] { newImageId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("ChangeProfilImage", ______argumentTypes22);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave the interface path the same way as the public one.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(global::System.Collections.Generic.Dictionary<string, object>),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.UserRegistrationModel),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(string),
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes5 = new global::System.Type[]
            {
                typeof(string),
                typeof(string),
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes6 = new global::System.Type[]
            {
                typeof(global::System.Collections.Generic.Dictionary<string, object>),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes7 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes8 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.UserInfo),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes9 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.ChangePassword),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes10 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes11 = new global::System.Type[]
            {
                typeof(global::System.Collections.Generic.Dictionary<string, object>),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes12 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes13 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.UserRegistrationModel),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes14 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes15 = new global::System.Type[]
            {
                typeof(string),
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes16 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes17 = new global::System.Type[]
            {
                typeof(string),
                typeof(string),
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes18 = new global::System.Type[]
            {
                typeof(global::System.Collections.Generic.Dictionary<string, object>),
                typeof(bool),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes19 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes20 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.UserInfo),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes21 = new global::System.Type[]
            {
                typeof(global::Brivilor.Core.Models.Authentication.ChangePassword),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes22 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
