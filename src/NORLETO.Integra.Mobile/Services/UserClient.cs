/*
 * Validates a user's credentials for a site by requesting the user route and deserializing the
 * returned User. The result is null whenever the request fails, is canceled, gets a non-success
 * status or returns an empty body.
 */
using System;
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Entities;
using System.Threading;
using System.Threading.Tasks;

namespace NORLETO.Integra.Mobile.Services
{
    public class UserClient : BaseServiceClient
    {

        private const string URLFORMAT_VALIDATE_USER = RestRouteTable.User_Get;

        public UserClient(string baseUri) : base(baseUri)
        {
        }

        public Task<User> ValidateUser(string userName, string password, string siteId, CancellationToken ct)
        {
            // Name and password are escaped so spaces or slashes stay inside one path segment,
            // e.g. "a b/c" becomes "a%20b%2Fc"; siteId is inserted as given.
            string validateUrl = string.Format(URLFORMAT_VALIDATE_USER, Uri.EscapeDataString(userName), Uri.EscapeDataString(password), siteId);

            return ServiceClient
                    .GetAsync(validateUrl, ct)
                    .ContinueWith((serviceResult) => 
                                    {
                                        User result = null;
                                        // Taking the response only on completion avoids rethrowing
                                        // a fault, and the using declaration disposes it when the
                                        // continuation returns.
                                        using var response = serviceResult.Status == TaskStatus.RanToCompletion ? serviceResult.Result : null;
                                        if (serviceResult.IsCompleted && !serviceResult.IsFaulted && !serviceResult.IsCanceled && serviceResult.Result.IsSuccessStatusCode)
                                        {
                                            var content = serviceResult.Result.Content.ReadAsStringAsync().Result;
                                            // A body that is not valid User JSON throws here and
                                            // faults the returned task; a ct canceled before the
                                            // continuation runs cancels the task instead.
                                            if (!string.IsNullOrEmpty(content))
                                                result = JsonConvert.DeserializeObject<User>(content);
                                        }

                                        return result;
                                    }, 
                        ct);
        }
    }
}
