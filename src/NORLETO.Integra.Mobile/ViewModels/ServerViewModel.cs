using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// The server the app talks to and its sites. Stored as JSON in the app settings, so it keeps
    /// a parameterless constructor and plain properties.
    /// </summary>
    public class ServerViewModel : ViewModelBase
    {
        public override string Tag
        {
            get { return "ServerViewModel"; }
        }

        public string Protocol { get; set; }

        public string Server { get; set; }

        public int Port { get; set; }

        public List<string> Sites { get; set; }

        // Set once the server has answered with its current site.
        public bool Configured { get; set; }

        public ServerViewModel()
            : base()
        {
            Sites = new List<string>();
        }

        // Sets ErrorFlag to the first missing value, or 0 when server and port are given.
        public void ValidateInput()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = ValidationResult.MISSING_SERVER;
                return string.IsNullOrEmpty(Server);
            }, "Empty server!");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = ValidationResult.MISSING_PORT;
                return Port <= 0;
            }, "Empty port!");
            if (!IsValid) return;

            ErrorFlag = 0;
        }

        // Points the shared client context at this server, then pings it.
        public Task<bool> PingAsync(CancellationToken ct)
        {
            ClientContext.Protocol = Protocol.ToLower();
            ClientContext.Server = Server;
            ClientContext.Port = Port.ToString();

            return ClientContext.PingService.PingAsync(ct);
        }

        public bool TryLoadSites()
        {
            Sites = ClientContext.SiteService.GetAllSites().ToList();

            return Sites.Count > 0;
        }

        public bool TryLoadCurrentSite()
        {
            var site = ClientContext.SiteService.GetCurrentSite();

            return !string.IsNullOrEmpty(site) && site != "ERROR";
        }

        public bool IsSiteRegistered(string site)
        {
            return ClientContext.SystemSettingService.GetCompanySettings(site).IsRegistered;
        }

        public bool HasLicense(string site)
        {
            return ClientContext.SystemSettingService.GetCompanySettings(site).HasLicense;
        }
    }
}
