/*
 * Base for the per-resource REST clients: it keeps a base URL, builds one HttpClient that accepts
 * JSON on first use, and offers helpers that format a route, send GET, POST or PUT, and turn the
 * reply into objects or an ActionResult. Derived clients pass their base URI to the constructor
 * and call these helpers or ServiceClient directly, and every request of one instance shares the
 * same HttpClient, which Dispose releases. GET helpers return tasks that fault when the request or
 * the parsing fails. The POST and PUT helpers fold faults, cancellations and non-success statuses
 * into an ActionResult.
 */
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// Base service client
    /// </summary>
    public class BaseServiceClient : IDisposable
    {
        public const string REG_SERVER_NAME = "";
        public const string REG_SERVER_IP = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)(\.(?!$)|$)){4}$";
        /// <summary>
        /// Sent as the Accept header of every request from ServiceClient and as the content type of
        /// every POST and PUT body.
        /// </summary>
        public const string MIME_JSON = "application/json";
        public const string DIVIDER = "/";
        /// <summary>
        /// Filled with the controller name, so a CardClient gives "api/Card/".
        /// </summary>
        private const string SERVICE_URL_FORMAT = @"api/{0}/";
        /// <summary>
        /// holds the base url.
        /// </summary>
        public string BaseUrl { get; set; }
        private HttpClient _serviceClient;
        public string ServiceUrl
        {
            get
            {
                return string.Format(SERVICE_URL_FORMAT, _controllerName);
            }
        }
        public HttpClient ServiceClient
        {

            get
            {
                // Created on first access and then reused for every request of this instance.
                // BaseUrl must hold an absolute URI by then, because it becomes BaseAddress and
                // relative routes passed to the helpers are resolved against it.
                if (this._serviceClient == null)
                {
                    this._serviceClient = new HttpClient();
                    this._serviceClient.BaseAddress = new Uri(this.BaseUrl);
                    // TicksPerMillisecond times 8000 is 80,000,000 ticks, an 8-second limit per
                    // request; a request that exceeds it ends canceled.
                    this._serviceClient.Timeout = new TimeSpan(TimeSpan.TicksPerMillisecond * 8000);
                    this._serviceClient.DefaultRequestHeaders.Accept.Clear();
                    this._serviceClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(MIME_JSON));
                }
                return this._serviceClient;
            }
        }

        protected string _controllerName = string.Empty;
        internal BaseServiceClient(string baseUri)
        {
            this.BaseUrl = baseUri;
            // Removes every "Client" from the runtime type name, so a derived CardHolderClient
            // yields "CardHolder" rather than the base class name.
            this._controllerName = this.GetType().Name.Replace("Client", string.Empty);
        }
        /// <summary>
        /// Builds urls that have common formats.
        /// </summary>
        /// <param name="fregment">array of strings</param>
        /// <returns>string joining</returns>
        protected string BuildFullUrl(string[] fregment)
        {
            // Joins the pieces with single slashes and adds none at the ends: {"api", "c", "u"}
            // gives "api/c/u", and an empty array gives an empty string.
            return string.Join("/", fregment);
        }
        #region Helper methods
        protected virtual Task<T> GetAsAsync<T>(string uriFormat, params object[] args)
        {
            var url = string.Format(uriFormat, args);
            // The download and the deserialization both run on the returned task.
            return this.ServiceClient.GetStringAsync(url).ContinueWith((a) =>
            {
                // If the download failed, reading a.Result rethrows its exception inside the
                // continuation, so the returned task faults instead of yielding a value.
                return JsonConvert.DeserializeObject<T>(a.Result);
            });
        }

        protected virtual Task<IEnumerable<T>> GetAsJsonAsync<T>(string uriFormat, params object[] args)
        {
            var url = string.Format(uriFormat, args);
            return this.ServiceClient.GetStringAsync(url).ContinueWith((a) =>
            {
                // The whole body is read as a JSON array; a body of null yields a null sequence
                // rather than an empty one.
                return JsonConvert.DeserializeObject<IEnumerable<T>>(a.Result);
            });
        }

        protected virtual Task<IEnumerable<T>> GetAsJsonAsync<T>(CancellationToken ct, string uriFormat, params object[] args)
        {
            var url = string.Format(uriFormat, args);
            // The token cancels the returned task; the request itself takes no token here.
            return this.ServiceClient.GetStringAsync(url).ContinueWith((a) =>
            {
                return JsonConvert.DeserializeObject<IEnumerable<T>>(a.Result);
            }, ct);
        }
        #region POST
        /// <summary>
        /// Serializes data with Newtonsoft defaults into a UTF-8 JSON body and posts it to uri,
        /// which may be relative to BaseUrl. The continuation tests IsFaulted and IsCanceled before
        /// it reads a.Result, because reading Result of a faulted or canceled task throws. So an
        /// 8-second timeout gives ErrorCode 2, and a 404 gives ErrorCode 404 with the server's
        /// reason phrase. If ct is canceled before the continuation starts, the continuation is
        /// skipped and the returned task ends canceled, so awaiting it throws instead of returning
        /// ErrorCode 2.
        /// </summary>
        protected virtual Task<ActionResult> PostAsJsonAsync<T>(string uri, T data, CancellationToken ct)
        {
            var json = JsonConvert.SerializeObject(data);
            var content = new StringContent(json, Encoding.UTF8, MIME_JSON);
            // A non-success HTTP status is reported as a failure with the status as its ErrorCode.
            return this.ServiceClient.PostAsync(uri, content, ct).ContinueWith<ActionResult>((a) =>
            {
                // ErrorCode 1 is a fault, 2 a cancellation, the HTTP status an answer that is not a
                // success, 0 completion, and 3 any other state.
                if (a.IsFaulted)
                    return new ActionResult() { Succeeded = false, ErrorCode = 1, ErrorMessage = a.Exception.ToString() };
                else if (a.IsCanceled)
                    return new ActionResult() { Succeeded = false, ErrorCode = 2, ErrorMessage = "Canceled" };
                else if (!a.Result.IsSuccessStatusCode)
                    return new ActionResult() { Succeeded = false, ErrorCode = (int)a.Result.StatusCode, ErrorMessage = a.Result.ReasonPhrase };
                else if (a.IsCompleted)
                    return new ActionResult() { Succeeded = true, ErrorCode = 0, ErrorMessage = string.Empty };
                else
                    return new ActionResult() { Succeeded = false, ErrorCode = 3, ErrorMessage = "UnknownError" };
            }, ct);
        }
        /// <summary>
        /// Formats uriFormat with args, then delegates to the overload above, so it gives the same
        /// ActionResult codes.
        /// </summary>
        protected virtual Task<ActionResult> PostAsJsonAsync<T>(T data, CancellationToken ct, string uriFormat, params object[] args)
        {
            var uri = string.Format(uriFormat, args);
            return PostAsJsonAsync(uri, data, ct);
        }
        /// <summary>
        /// Posts an empty body labelled as JSON to uri and maps the outcome to the same
        /// ActionResult codes as PostAsJsonAsync.
        /// </summary>
        protected virtual Task<ActionResult> PostEmptyAsync<T>(string uri, CancellationToken ct)
        {
            HttpContent content = new StringContent(string.Empty, Encoding.UTF8, MIME_JSON);
            return this.ServiceClient.PostAsync(uri, content, ct).ContinueWith<ActionResult>((a) =>
            {
                if (a.IsFaulted)
                    return new ActionResult() { Succeeded = false, ErrorCode = 1, ErrorMessage = a.Exception.ToString() };
                else if (a.IsCanceled)
                    return new ActionResult() { Succeeded = false, ErrorCode = 2, ErrorMessage = "Canceled" };
                else if (!a.Result.IsSuccessStatusCode)
                    return new ActionResult() { Succeeded = false, ErrorCode = (int)a.Result.StatusCode, ErrorMessage = a.Result.ReasonPhrase };
                else if (a.IsCompleted)
                    return new ActionResult() { Succeeded = true, ErrorCode = 0, ErrorMessage = string.Empty };
                else
                    return new ActionResult() { Succeeded = false, ErrorCode = 3, ErrorMessage = "UnknownError" };
            }, ct);
        }
        /// <summary>
        /// Formats the route before the request starts, so a format error throws at the call
        /// instead of coming back as an ActionResult.
        /// </summary>
        protected virtual Task<ActionResult> PostEmptyAsync<T>(CancellationToken ct, string uriFormat, params object[] args)
        {
            HttpContent content = new StringContent(string.Empty, Encoding.UTF8, MIME_JSON);
            var uri = string.Format(uriFormat, args);

            return this.ServiceClient.PostAsync(uri, content, ct).ContinueWith<ActionResult>((a) =>
            {
                if (a.IsFaulted)
                    return new ActionResult() { Succeeded = false, ErrorCode = 1, ErrorMessage = a.Exception.ToString() };
                else if (a.IsCanceled)
                    return new ActionResult() { Succeeded = false, ErrorCode = 2, ErrorMessage = "Canceled" };
                else if (!a.Result.IsSuccessStatusCode)
                    return new ActionResult() { Succeeded = false, ErrorCode = (int)a.Result.StatusCode, ErrorMessage = a.Result.ReasonPhrase };
                else if (a.IsCompleted)
                    return new ActionResult() { Succeeded = true, ErrorCode = 0, ErrorMessage = string.Empty };
                else
                    return new ActionResult() { Succeeded = false, ErrorCode = 3, ErrorMessage = "UnknownError" };
            }, ct);
        }
        #endregion
        #region PUT
        /// <summary>
        /// Sends data as a UTF-8 JSON body with PUT and maps the outcome like PostAsJsonAsync,
        /// including a canceled task when ct fires before the continuation runs.
        /// </summary>
        protected virtual Task<ActionResult> PutAsJsonAsync<T>(string uri, T data, CancellationToken ct)
        {
            var json = JsonConvert.SerializeObject(data);
            var content = new StringContent(json, Encoding.UTF8, MIME_JSON);
            return this.ServiceClient.PutAsync(uri, content, ct).ContinueWith<ActionResult>((a) =>
            {
                if (a.IsFaulted)
                    return new ActionResult() { Succeeded = false, ErrorCode = 1, ErrorMessage = a.Exception.ToString() };
                else if (a.IsCanceled)
                    return new ActionResult() { Succeeded = false, ErrorCode = 2, ErrorMessage = "Canceled" };
                else if (!a.Result.IsSuccessStatusCode)
                    return new ActionResult() { Succeeded = false, ErrorCode = (int)a.Result.StatusCode, ErrorMessage = a.Result.ReasonPhrase };
                else if (a.IsCompleted)
                    return new ActionResult() { Succeeded = true, ErrorCode = 0, ErrorMessage = string.Empty };
                else
                    return new ActionResult() { Succeeded = false, ErrorCode = 3, ErrorMessage = "UnknownError" };
            }, ct);
        }
        #endregion
        #endregion
        #region static
        /// <summary>
        /// Returns true only for a dotted IPv4 address as described at REG_SERVER_IP, so a host
        /// name such as "server01" returns false. A null input makes Regex.Match throw
        /// ArgumentNullException.
        /// </summary>
        public static bool ValidateServerIP(string input)
        {
            return Regex.Match(input, REG_SERVER_IP).Success;
        }

        #endregion
        public void Dispose()
        {
            // Does nothing when ServiceClient was never read, since the HttpClient is created only
            // on first access.
            if (_serviceClient != null)
            {
                _serviceClient.Dispose();
                GC.SuppressFinalize(_serviceClient);
            }
        }
    }
}
