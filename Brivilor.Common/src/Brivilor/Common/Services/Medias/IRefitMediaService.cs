/*
 * Refit client that uploads an avatar image as multipart form data and deletes an image by id.
 * Both calls send the Bearer header.
 */
using Brivilor.Common.Models.Brivilor.Enum;
using Refit;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brivilor.Common.Services.Medias
{
    public interface IRefitMediaService
    {
        /// <summary>
        /// The multipart boundary string is fixed. folder and imageFormatType go in the query, and
        /// imageFormatType defaults to Profil.
        /// </summary>
        [Multipart("----MyGreatBoundary")]
        [Headers("Authorization: Bearer")]
        [Post("/media/image/addAvatar?folder={folder}&imageFormatType={imageFormatType}")]
        Task<ApiResponse<Guid?>> UploadAvatar(
            ByteArrayPart file,
            Guid folder,
            MediaImageTypeEnum imageFormatType = MediaImageTypeEnum.Profil,
            System.Threading.CancellationToken cancellationToken = default
        );

        /// <summary>
        /// The route has no placeholder, so imgId is sent as a query parameter.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Delete("/media/image")]
        Task<ApiResponse<bool>> DeleteImage(
            Guid imgId, System.Threading.CancellationToken cancellationToken = default
        );
    }
}
