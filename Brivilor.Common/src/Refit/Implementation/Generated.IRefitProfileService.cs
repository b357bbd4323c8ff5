/*
 * Serves the profile interface: favourite entities, favourite activities, favourite addresses and
 * family profiles. Each method packs its arguments and the token in declared order into an object
 * array and fetches from the request builder the function keyed by its name and a static type
 * array. It runs that function on Client and casts the untyped result to the declared ApiResponse
 * task. Several methods share a type list, so their names separate them; the two GetFamilyProfiles
 * overloads share a name, so their type lists separate them. Interface calls reach the explicit
 * implementations in the second half, which read their own copies of the arrays.
 */
#pragma warning disable
using Brivilor.Common.Services.GlobalApi;
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using global::Refit;
    
    internal static partial class Generated
    {
        /// <summary>
        /// BrivilorCommonServicesGlobalApiIRefitProfileService is the IRefitProfileService
        /// implementation Refit returns. It covers favourite entities, activities and addresses,
        /// and family profiles. Each of its thirteen calls has a public and an explicit form.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesGlobalApiIRefitProfileService
            : global::Brivilor.Common.Services.GlobalApi.IRefitProfileService
        {
            /// <summary>
            /// Request builder read by all twenty-six method bodies; set once.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesGlobalApiIRefitProfileService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client every profile request goes through, stored without a null check.
                Client = client;
                // Private; not exposed like Client.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>> GetFavorite(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // One slot, the token; this read passes no user id.
                var ______arguments = new object[] { cancellationToken };
                // Token-only key under "GetFavorite". The list overload of GetFamilyProfiles has
                // the same type list, so the names tell them apart.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavorite", ______argumentTypes);
                try
                {
                    // The content is a List of Guid ids, not full entity models.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from invoking or awaiting the function go back to the caller from
                    // here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> AddNewFavoriteAsso(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The entity id is a string in slot zero; nothing here checks its format or
                // whether it is null.
                var ______arguments = new object[] { IdEntite, cancellationToken };
                // (string, CancellationToken) is the same list DeleteFavoriteAsso uses; the name
                // picks the add over the delete.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteAsso", ______argumentTypes0);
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
            public async Task<global::Refit.ApiResponse<object>> DeleteFavoriteAsso(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same two slots as AddNewFavoriteAsso.
                var ______arguments = new object[] { IdEntite, cancellationToken };
                // Keyed by "DeleteFavoriteAsso"; only the name differs from the add lookup.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteAsso", ______argumentTypes1);
                try
                {
                    // object content, like the add.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>> GetFavoriteActivity(global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The user id, a boxed Guid, in slot zero.
                var ______arguments = new object[] { idUser, cancellationToken };
                // (Guid, CancellationToken) under "GetFavoriteActivity". GetFavoriteAddress, the
                // single-profile GetFamilyProfiles and DeleteFamilyProfile use the same list.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavoriteActivity", ______argumentTypes2);
                try
                {
                    // A List of Guid, like GetFavorite.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> AddNewFavoriteActivity(global::System.Guid idCategory, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // idCategory first, idUser second, token third. A call with category c and user u
                // gives [c, u, token], both boxed Guids.
                var ______arguments = new object[] { idCategory, idUser, cancellationToken };
                // The key (Guid, Guid, CancellationToken) cannot detect a swapped category and
                // user id, since both are Guid.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteActivity", ______argumentTypes3);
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
            public async Task<global::Refit.ApiResponse<object>> DeleteFavoriteActivity(global::System.Guid idCategory, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same order as the add: category, then user.
                var ______arguments = new object[] { idCategory, idUser, cancellationToken };
                // "DeleteFavoriteActivity" with the same two-Guid list as the add.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteActivity", ______argumentTypes4);
                try
                {
                    // object content, as for the add.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<object>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Address>>> GetFavoriteAddress(global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The user id in slot zero.
                var ______arguments = new object[] { idUser, cancellationToken };
                // Keyed by "GetFavoriteAddress"; the name separates it from the other
                // Guid-plus-token lookups.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavoriteAddress", ______argumentTypes5);
                try
                {
                    // A List of Address models rather than ids, unlike the other favourite reads.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Address>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<object>> AddNewFavoriteAddress(global::Brivilor.Common.Models.Brivilor.Address address, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The Address model in slot zero and the token in slot one.
                var ______arguments = new object[] { address, cancellationToken };
                // ______argumentTypes6 names the Address model type, the only list here that does.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteAddress", ______argumentTypes6);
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
            public async Task<global::Refit.ApiResponse<object>> DeleteFavoriteAddress(global::System.Guid idAddress, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // idAddress first, idUser second; both are Guid, so only the order keeps them
                // apart.
                var ______arguments = new object[] { idAddress, idUser, cancellationToken };
                // The third method with a (Guid, Guid, CancellationToken) list;
                // "DeleteFavoriteAddress" separates it from the two activity calls.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteAddress", ______argumentTypes7);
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
            public async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.UserProfil>>> GetFamilyProfiles(global::System.Threading.CancellationToken cancellationToken)
            {
                
                // One slot, the token; this overload names no profile.
                var ______arguments = new object[] { cancellationToken };
                // The first of two lookups named "GetFamilyProfiles". Its token-only list
                // ______argumentTypes8 is what selects the list overload rather than the
                // single-profile one.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFamilyProfiles", ______argumentTypes8);
                try
                {
                    // The content is a List of UserProfil.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.UserProfil>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> GetFamilyProfiles(global::System.Guid ProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // ProfileId as a boxed Guid in slot zero.
                var ______arguments = new object[] { ProfileId, cancellationToken };
                // Same name as the overload above; the (Guid, CancellationToken) list in
                // ______argumentTypes9 selects this one. With the two arrays swapped, the builder
                // would hand back the other overload's request, whose task the cast below could
                // not accept.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFamilyProfiles", ______argumentTypes9);
                try
                {
                    // The content is a single UserProfil.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> DeleteFamilyProfile(global::System.Guid ProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // ProfileId in slot zero.
                var ______arguments = new object[] { ProfileId, cancellationToken };
                // Keyed by "DeleteFamilyProfile" with (Guid, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFamilyProfile", ______argumentTypes10);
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
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> AddNewProfil(global::Brivilor.Common.Models.Brivilor.UserProfil profils, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The profile model in slot zero.
                var ______arguments = new object[] { profils, cancellationToken };
                // ______argumentTypes11 names UserProfil, the same list EditNewProfil uses.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewProfil", ______argumentTypes11);
                try
                {
                    // The content is a UserProfil.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> EditNewProfil(global::Brivilor.Common.Models.Brivilor.UserProfil profils, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same two slots as AddNewProfil.
                var ______arguments = new object[] { profils, cancellationToken };
                // Only the name "EditNewProfil" separates this lookup from the add.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("EditNewProfil", ______argumentTypes12);
                try
                {
                    // UserProfil content, as with the add.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the edit go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for GetFavorite, reading ______argumentTypes13, a token-only
            /// list.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.GetFavorite(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // Same name and list as the public GetFavorite, so both resolve one request.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavorite", ______argumentTypes13);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AddNewFavoriteAsso, reading ______argumentTypes14.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.AddNewFavoriteAsso(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Entity id string then token, as in the public form.
                var ______arguments = new object[] { IdEntite, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteAsso", ______argumentTypes14);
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
            /// Interface entry point for DeleteFavoriteAsso, reading ______argumentTypes15.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.DeleteFavoriteAsso(string IdEntite, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { IdEntite, cancellationToken };
                // Same name as the public delete; only the name separates it from the add.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteAsso", ______argumentTypes15);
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
            /// Interface entry point for GetFavoriteActivity, reading ______argumentTypes16.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.GetFavoriteActivity(global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { idUser, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavoriteActivity", ______argumentTypes16);
                try
                {
                    // List of Guid, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AddNewFavoriteActivity, reading ______argumentTypes17.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.AddNewFavoriteActivity(global::System.Guid idCategory, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Category before user, as in the public form; the types would not catch a swap.
                var ______arguments = new object[] { idCategory, idUser, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteActivity", ______argumentTypes17);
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
            /// Interface entry point for DeleteFavoriteActivity, reading ______argumentTypes18.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.DeleteFavoriteActivity(global::System.Guid idCategory, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same category-then-user order.
                var ______arguments = new object[] { idCategory, idUser, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteActivity", ______argumentTypes18);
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
            /// Interface entry point for GetFavoriteAddress, reading ______argumentTypes19.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Address>>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.GetFavoriteAddress(global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { idUser, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFavoriteAddress", ______argumentTypes19);
                try
                {
                    // List of Address, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.Address>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for AddNewFavoriteAddress, reading ______argumentTypes20.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.AddNewFavoriteAddress(global::Brivilor.Common.Models.Brivilor.Address address, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Address model then token.
                var ______arguments = new object[] { address, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewFavoriteAddress", ______argumentTypes20);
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
            /// Interface entry point for DeleteFavoriteAddress, reading ______argumentTypes21.
            /// </summary>
            async Task<global::Refit.ApiResponse<object>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.DeleteFavoriteAddress(global::System.Guid idAddress, global::System.Guid idUser, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Address id before user id, as in the public form.
                var ______arguments = new object[] { idAddress, idUser, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFavoriteAddress", ______argumentTypes21);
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
            /// Interface entry point for the list overload of GetFamilyProfiles, reading
            /// ______argumentTypes22.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.UserProfil>>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.GetFamilyProfiles(global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { cancellationToken };
                // The token-only list keeps this lookup on the list overload.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFamilyProfiles", ______argumentTypes22);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::Brivilor.Common.Models.Brivilor.UserProfil>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for the single-profile overload of GetFamilyProfiles, reading
            /// ______argumentTypes23.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.GetFamilyProfiles(global::System.Guid ProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { ProfileId, cancellationToken };
                // The Guid at the head of the list keeps this lookup on the single-profile
                // overload.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("GetFamilyProfiles", ______argumentTypes23);
                try
                {
                    // One UserProfil, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for DeleteFamilyProfile, reading ______argumentTypes24.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.DeleteFamilyProfile(global::System.Guid ProfileId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { ProfileId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteFamilyProfile", ______argumentTypes24);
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
            /// Interface entry point for AddNewProfil, reading ______argumentTypes25.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.AddNewProfil(global::Brivilor.Common.Models.Brivilor.UserProfil profils, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Profile model then token.
                var ______arguments = new object[] { profils, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("AddNewProfil", ______argumentTypes25);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for EditNewProfil, reading ______argumentTypes26.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>> global::Brivilor.Common.Services.GlobalApi.IRefitProfileService.EditNewProfil(global::Brivilor.Common.Models.Brivilor.UserProfil profils, global::System.Threading.CancellationToken cancellationToken)
            {
                
                var ______arguments = new object[] { profils, cancellationToken };
                // Only the name separates this lookup from AddNewProfil's.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("EditNewProfil", ______argumentTypes26);
                try
                {
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::Brivilor.Common.Models.Brivilor.UserProfil>>)______func(Client, ______arguments)!).ConfigureAwait(false);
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
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes3 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes4 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes5 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes6 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.Address),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes7 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes8 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes9 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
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
                typeof(global::Brivilor.Common.Models.Brivilor.UserProfil),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes12 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.UserProfil),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes13 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes14 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes15 = new global::System.Type[]
            {
                typeof(string),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes16 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes17 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes18 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes19 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes20 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.Address),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes21 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes22 = new global::System.Type[]
            {
                
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes23 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes24 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes25 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.UserProfil),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes26 = new global::System.Type[]
            {
                typeof(global::Brivilor.Common.Models.Brivilor.UserProfil),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
