/*
 * Refit client for in-app notifications and push registration: unread count, a paged list,
 * read-state changes, and a device registration lifecycle. Every call sends the Bearer header. The
 * Guid returned by a Register POST is the kind of id that the PUT and DELETE routes take, so
 * registering a device means first obtaining an id and then sending the device details under it.
 */
using Brivilor.Common.Models.Brivilor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Refit;
using Brivilor.Core.Helpers;
using System.Threading;

namespace Brivilor.Common.Services.GlobalApi
{
    public interface IRefitNotificationService
    {
        [Headers("Authorization: Bearer")]
        [Get("/notifications/Unread")]
        Task<ApiResponse<int>> GetNotifCount(CancellationToken cancellationToken = default);

        /// <summary>
        /// page goes in the path and defaults to 1, so calling GetNotification() requests
        /// /notifications/List/1.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Get("/notifications/List/{page}")]
        Task<ApiResponse<IEnumerable<Notification>>> GetNotification(int page = 1, CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Put("/notifications/MarkAllAsRead")]
        Task<ApiResponse<object>> MarkAllAsRead(CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Put("/notifications/MarkAsRead/{IdNotification}")]
        Task<ApiResponse<object>> MarkAsRead(Guid IdNotification, CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Put("/notifications/MarkAsUnread/{IdNotification}")]
        Task<ApiResponse<object>> MarkAsUnRead(Guid IdNotification, CancellationToken cancellationToken = default);

        [Headers("Authorization: Bearer")]
        [Post("/Hub/Register")]
        Task<ApiResponse<System.Guid>> GetRegisterId(CancellationToken cancellationToken = default);

        /// <summary>
        /// Same endpoint as GetRegisterId, but with Pns fixed to apns, the Apple Push Notification
        /// service, in the query.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Post("/Hub/Register?Pns=apns")]
        Task<ApiResponse<System.Guid>> GetRegisterIdWithPns(CancellationToken cancellationToken = default);

        /// <summary>
        /// RegistrationId is a string here while the Register calls return a Guid, so callers pass
        /// the Guid as a string. The device details travel in the serialized body.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Put("/Hub/Register/{RegistrationId}")]
        Task<ApiResponse<object>> RegisterDevice(string RegistrationId, [Body(BodySerializationMethod.Serialized)] DeviceRegistration device, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes the registration under the same id used by RegisterDevice.
        /// </summary>
        [Headers("Authorization: Bearer")]
        [Delete("/Hub/Register/{RegistrationId}")]
        Task<ApiResponse<object>> DeleteRegisterDevice(string RegistrationId, System.Threading.CancellationToken cancellationToken = default);
    }
}
