/*
 * Holds the fields shared by devices. The constructor sets DeviceType to None, and the Door,
 * Input, Output and Panel constructors replace it with their own type.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// Base device object
    /// </summary>
    public class Device
    {
        #region properties

        public int PanelID { get; set; }
        public string PanelName { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public DeviceType DeviceType { get; set; }
        /// <summary>
        /// Raw status bits that the subclasses decode; they read -1 as unknown.
        /// </summary>
        public int Status { get; set; }

        #endregion properties

        #region constructor

        public Device()
        {
            DeviceType = DeviceType.None;
        }

        #endregion constructor

    }
}
