using System;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a raw event message from provider.host.
    /// rather than the translated and localized one as provided by
    /// the message repository.
    /// </summary>
    public class AccessEvent
    {
        /// <summary>
        /// Plain data record; every field keeps its type default when it is missing from the
        /// received data.
        /// </summary>
        public int Id { get; set; }
        public int LogID { get; set; }
        public DateTime EventDate { get; set; }
        public int MessageId { get; set; }
        public string Message { get; set; }
        public int AccessPointId { get; set; }
        public string AccessPointName { get; set; }
        public string CardNumber { get; set; }
        public string CardHolderName { get; set; }
    }
}
