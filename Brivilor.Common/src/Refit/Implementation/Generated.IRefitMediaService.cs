/*
 * Serves the media interface: deleting an image by id and uploading an avatar. An upload packs a
 * Refit ByteArrayPart, a folder Guid, an image-format enum value and the token; a delete packs the
 * image Guid and the token. Each method fetches from the request builder the function for its name
 * and type array, runs it on Client and casts the result. Interface callers reach the explicit
 * implementations below the public ones, each with its own copy of the type arrays.
 */
#pragma warning disable
using Brivilor.Common.Services.Medias;
namespace Refit.Implementation
{
    using System;
    using System.Net.Http;
    using System.Text.Json;
    using System.Threading.Tasks;
    using global::Refit;
    
    internal static partial class Generated
    {
        /// <summary>
        /// BrivilorCommonServicesMediasIRefitMediaService is the IRefitMediaService implementation
        /// Refit returns, for deleting images and uploading avatars.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::Brivilor.CommonRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class BrivilorCommonServicesMediasIRefitMediaService
            : global::Brivilor.Common.Services.Medias.IRefitMediaService
        {
            /// <summary>
            /// Request builder read by all four method bodies; set once.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public BrivilorCommonServicesMediasIRefitMediaService(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The client deletes and uploads go through, stored as given.
                Client = client;
                // Private; not exposed like Client.
                this.requestBuilder = requestBuilder;
            }
            
            /// <inheritdoc />
            public HttpClient Client { get; }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<bool>> DeleteImage(global::System.Guid imgId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // The image id is boxed into slot zero and the token into slot one.
                var ______arguments = new object[] { imgId, cancellationToken };
                // Keyed by "DeleteImage" and (Guid, CancellationToken).
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteImage", ______argumentTypes);
                try
                {
                    // The content is a bool.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the delete go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <inheritdoc />
            public async Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>> UploadAvatar(global::Refit.ByteArrayPart file, global::System.Guid folder, global::Brivilor.Common.Models.Brivilor.Enum.MediaImageTypeEnum imageFormatType, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Four slots: the file part, the folder Guid, the image-format enum value and the
                // token. The enum is boxed as MediaImageTypeEnum, not as its underlying integer,
                // which matches the third entry of the type array.
                var ______arguments = new object[] { file, folder, imageFormatType, cancellationToken };
                // ______argumentTypes0 begins with ByteArrayPart, the type Refit uses for a
                // byte-array part of a multipart body.
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadAvatar", ______argumentTypes0);
                try
                {
                    // The content is a nullable Guid, so it may be null; callers check HasValue
                    // before reading it.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions from the upload go back to the caller from here.
                    throw ex;
                }
            }
            
            /// <summary>
            /// Interface entry point for DeleteImage, reading ______argumentTypes1.
            /// </summary>
            async Task<global::Refit.ApiResponse<bool>> global::Brivilor.Common.Services.Medias.IRefitMediaService.DeleteImage(global::System.Guid imgId, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Image id then token, as in the public form.
                var ______arguments = new object[] { imgId, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("DeleteImage", ______argumentTypes1);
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
            /// Interface entry point for UploadAvatar, reading ______argumentTypes2, which repeats
            /// the ByteArrayPart, Guid, enum order.
            /// </summary>
            async Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>> global::Brivilor.Common.Services.Medias.IRefitMediaService.UploadAvatar(global::Refit.ByteArrayPart file, global::System.Guid folder, global::Brivilor.Common.Models.Brivilor.Enum.MediaImageTypeEnum imageFormatType, global::System.Threading.CancellationToken cancellationToken)
            {
                
                // Same four-slot order; the folder Guid must stay second and the enum third.
                var ______arguments = new object[] { file, folder, imageFormatType, cancellationToken };
                var ______func = requestBuilder.BuildRestResultFuncForMethod("UploadAvatar", ______argumentTypes2);
                try
                {
                    // Nullable Guid content, as in the public form.
                    return await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Nullable<global::System.Guid>>>)______func(Client, ______arguments)!).ConfigureAwait(false);
                }
                
                catch(Exception ex)
                {
                    // Exceptions leave this path the same way as the public one.
                    throw ex;
                }
            }
            
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes0 = new global::System.Type[]
            {
                typeof(global::Refit.ByteArrayPart),
                typeof(global::System.Guid),
                typeof(global::Brivilor.Common.Models.Brivilor.Enum.MediaImageTypeEnum),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes1 = new global::System.Type[]
            {
                typeof(global::System.Guid),
                
                typeof(global::System.Threading.CancellationToken),
            };
            
            /// <inheritdoc />
            private static readonly global::System.Type[] ______argumentTypes2 = new global::System.Type[]
            {
                typeof(global::Refit.ByteArrayPart),
                typeof(global::System.Guid),
                typeof(global::Brivilor.Common.Models.Brivilor.Enum.MediaImageTypeEnum),
                
                typeof(global::System.Threading.CancellationToken),
            };
        }
    }
}
#pragma warning restore
