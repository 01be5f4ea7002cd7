/*
 * Panel device; it adds no fields and only sets DeviceType to Panel.
 */
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile.Entities
{
    public class Panel : Device
    {
        public Panel()
        {
            DeviceType = DeviceType.Panel;
        }

    }
}
