/*
 * Input device whose armed or disarmed state comes from the Disarmed flag of Status, plus an icon
 * name and a localized status text chosen from the same status. FindResource masks Status to its
 * low byte, while GetStatusTextResource tests the full value, so bits above the low byte can
 * change the text but not the icon. A status of -1 gives the grey icon and the unknown text.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;


namespace NORLETO.Integra.Mobile.Entities
{
    public class Input : Device
    {
        /// <summary>
        /// Disarmed when every bit of the Disarmed flag is set. IsArmed is its exact negation, so
        /// any status, even an unknown one, reads as one of the two.
        /// </summary>
        public bool IsDisarmed { get { return (Status & (int)InputStatusEnum.Disarmed) == (int)InputStatusEnum.Disarmed; } }

        public bool IsArmed { get { return !IsDisarmed; } }

        public Input()
        {
            // Marks the device type as Input for code that branches on DeviceType.
            DeviceType = DeviceType.Input;
        }

        /// <summary>
        /// the input's display image, based on its status.
        /// </summary>
        public string Image { get { return FindResource(Status); } }

        /// <summary>
        /// the input's status text, based on its status.
        /// </summary>
        public string StatusString { get { return GetStatusTextResource(Status); } }

        /// <summary>
        /// returns the specific related image for an input based on its status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string FindResource (int status)
        {
            // Grey is kept for -1 and for the Unknown value.
            string image = "input_grey";
            if (status != -1)
            {
                // Only the low byte is compared, so for example 0x0300 reduces to 0x00.
                int ls = status & 0xff;
                // Unknown is matched by equality, not as a flag, before any flag test runs.
                if (ls == (int)InputStatusEnum.Unknown)
                    image = "input_grey";
                else if ((ls & (int)InputStatusEnum.Disarmed) == (int)InputStatusEnum.Disarmed)
                {
                    // Among disarmed states, only the Trouble flag gives the red icon. Abnormal is
                    // checked first and gives green, as do all other disarmed cases.
                    if ((ls & (int)InputStatusEnum.Abnormal) == (int)InputStatusEnum.Abnormal)
                        image = "input_green";
                    else if ((ls & (int)InputStatusEnum.Trouble) == (int)InputStatusEnum.Trouble)
                        image = "input_red";
                    else if ((ls & (int)(InputStatusEnum.Disarmed | InputStatusEnum.Normal)) == (int)(InputStatusEnum.Disarmed | InputStatusEnum.Normal))
                        image = "input_green";
                    else
                        image = "input_green";
                }
                else
                {
                    // Armed inputs are red when the Alarmed flag is set and green otherwise.
                    if ((ls & (int)InputStatusEnum.Alarmed) == (int)InputStatusEnum.Alarmed)
                        image = "input_red";
                    else
                        image = "input_green";
                }
            }
            return image;
        }

        /// <summary>
        /// returns the corespodning iput status string based on its status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string GetStatusTextResource(int status)
        {
            // Kept for -1 and for any status that none of the tests below match.
            string text = Strings.Status_Unknown;
            if (status != -1)
            {
                // Compared against the whole status, not its low byte.
                if (status == (int)InputStatusEnum.Unknown)
                    text = Strings.Status_Unknown;
                else if ((status & (int)InputStatusEnum.Disarmed) == 0)
                {
                    // Armed branch: a clear Alarmed flag gives the normal text, and a fully set
                    // one gives the alarm text.
                    if ((status & (int)InputStatusEnum.Alarmed) == 0)
                        text = Strings.Status_ArmedNormal;
                    else if ((status & (int)InputStatusEnum.Alarmed) == (int)InputStatusEnum.Alarmed)
                        text = Strings.Status_ArmedAlarm;
                }
                else
                {
                    // Disarmed branch checks Abnormal, then Trouble, then the combined Disarmed
                    // and Normal flags. A disarmed status with none of these gives the unknown
                    // text.
                    if ((status & (int)InputStatusEnum.Abnormal) == (int)InputStatusEnum.Abnormal)
                        text = Strings.Status_DisarmedAbnormal;
                    else
                        if ((status & (int)InputStatusEnum.Trouble) == (int)InputStatusEnum.Trouble)
                        text = Strings.Status_DisarmedTrouble;
                    else
                        if ((status & (int)(InputStatusEnum.Disarmed | InputStatusEnum.Normal)) == (int)(InputStatusEnum.Disarmed | InputStatusEnum.Normal))
                        text = Strings.Status_DisarmedNormal;
                    else
                        text = Strings.Status_Unknown;
                }
            }
            return text;

        }
    }
}
