/*
 * Checks that the service answers by sending a GET to ServiceUrl and reading a JSON boolean from a
 * successful response. Any fault, cancellation, non-success status or empty body gives false.
 */
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Services
{
    public class PingClient : BaseServiceClient
    {
        public PingClient(string baseUri) : base(baseUri)
        {
        }

        public Task<bool> PingAsync(CancellationToken ct)
        {
           // Passing ct to ContinueWith as well means a token canceled before the continuation
           // starts cancels the returned task instead of yielding false.
           return ServiceClient
                .GetAsync(ServiceUrl, ct)
                .ContinueWith((serviceResult) => 
                                {
                                    var result = false;
                                    // The response is taken only when the request ran to
                                    // completion, so a faulted or canceled request never rethrows
                                    // here. The response is disposed when the continuation ends.
                                    using var response = serviceResult.Status == TaskStatus.RanToCompletion ? serviceResult.Result : null;
                                    
                                    if (serviceResult.IsCompleted && !serviceResult.IsFaulted && !serviceResult.IsCanceled && serviceResult.Result.IsSuccessStatusCode)
                                    {
                                        // Blocks on reading the body; a body that is not a JSON
                                        // boolean, e.g. "yes", throws and faults the task.
                                        var content = serviceResult.Result.Content.ReadAsStringAsync().Result;
                                        if(!string.IsNullOrEmpty(content))
                                            result = JsonConvert.DeserializeObject<bool>(content);
                                    }

                                    return result;
                                }, 
                    ct);
        }
    }
}
