/*
 * Fetches the company settings of a site as one JSON object, blocking on the request.
 */
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Services
{
    public class SystemSettingClient : BaseServiceClient
    {

        private const string URLFORMAT_CHECK_SITE_REGISTERED = RestRouteTable.SystemSetting_GetCompanySettings;

        public SystemSettingClient(string baseUri) : base(baseUri)
        {
        }

        public CompanySettings GetCompanySettings(string siteId)
        {
            CompanySettings companySettings = new CompanySettings();

            // A null or empty siteId skips the request and returns a default CompanySettings
            // instance.
            if (!string.IsNullOrEmpty(siteId))
            {
                string validateUrl = string.Format(URLFORMAT_CHECK_SITE_REGISTERED, siteId);
                string result = ServiceClient.GetStringAsync(validateUrl).Result;
                // A body of null would leave companySettings null on return.
                companySettings = JsonConvert.DeserializeObject<CompanySettings>(result);
            }
            return companySettings;
        }
    }
}
