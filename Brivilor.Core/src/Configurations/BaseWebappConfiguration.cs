/*
 * Stores a base URL and joins action paths onto it through UrlHelper.CombineUrl.
 */
using System;
using Brivilor.Core.Helpers;
using System.Text.Json;

namespace Brivilor.Core.Configurations {
    public class BaseWebappConfiguration {
        private string _BaseUrl;
        public string BaseUrl {
            get { return _BaseUrl; }
            // One trailing slash is removed, so "host/" becomes "host"; assigning null throws
            // here.
            set { _BaseUrl = value.EndsWith("/", StringComparison.InvariantCultureIgnoreCase) ? value.Substring(0, value.Length - 1) : value; }
        }


        public string GetUrl(string actionUrl) {
            return UrlHelper.CombineUrl(BaseUrl, actionUrl);
        }
    }
}
