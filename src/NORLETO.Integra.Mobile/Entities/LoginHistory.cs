using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a login object stored in the local db
    /// </summary>
    public class LoginHistory : IEquatable<LoginHistory>
    {
        /// <summary>
        /// gets or sets the Integra server protocol.
        /// </summary>
        /// <value>The protocol.</value>
        public string Protocol { get; set; }
        /// <summary>
        /// gets or sets the Integra server.
        /// </summary>
        /// <value>The server.</value>
        public string Server { get; set; }
        /// <summary>
        /// gets or sets the Integra server port.
        /// </summary>
        /// <value>The port.</value>
        public int Port { get; set; }
        /// <summary>
        /// gets or sets the Integra sites.
        /// </summary>
        /// <value>The sites.</value>
        public List<string> Sites { get; set; }
        /// <summary>
        /// gets or sets the current Integra site selected.
        /// </summary>
        /// <value>The site.</value>
        public string Site { get; set; }
        /// <summary>
        /// gets or sets the user name.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }
        /// <summary>
        /// gets or sets the user password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }
        /// <summary>
        /// gets or sets the date time of the login.
        /// </summary>
        /// <value>The date time.</value>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Password, Sites and DateTime are ignored here, so two logins with the same endpoint,
        /// site and user are equal. Strings are compared ordinal and ignoring case. Throws if other
        /// is null.
        /// </summary>
        public bool Equals(LoginHistory other)
        {
            return string.Equals(Protocol, other.Protocol, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Server, other.Server, StringComparison.OrdinalIgnoreCase)
                && Port == other.Port
                && string.Equals(Site, other.Site, StringComparison.OrdinalIgnoreCase)
                && string.Equals(UserName, other.UserName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
