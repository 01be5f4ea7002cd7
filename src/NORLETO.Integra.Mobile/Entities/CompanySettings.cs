using Newtonsoft.Json;
namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Represents an Integra Company parameters.
    /// </summary>
    public class CompanySettings
    {
        /// <summary>
        /// gets or sets the Integra modules enabled for this site.
        /// </summary>
        /// <value>The company module.</value>
        public string CompanyModule { get; set; }
        /// <summary>
        /// gets or sets the name of the Integra company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName { get; set; }
        /// <summary>
        /// gets or sets the integra client options parameters for this site.
        /// </summary>
        /// <value>The company options.</value>
        public string CompanyOptions { get; set; }
        /// <summary>
        /// gets or sets the security settings for this integra site.
        /// </summary>
        /// <value>The company security.</value>
        public string CompanySecurity { get; set; }

        /// <summary>
        /// Gets or sets a value if login is registered
        /// </summary>
        public bool IsRegistered { get; set; }
        /// <summary>
        /// Gets or sets a value if login has license
        /// </summary>
        public bool HasLicense { get; set; }
    }
}
