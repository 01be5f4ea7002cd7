using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile.Entities
{
    public class Output : Device
    {
        /// <summary>
        /// Looks only at the low byte, as the icon and text do.
        /// </summary>
        public bool IsOff { get { return (Status & 0xff) == (int)OutputStatusEnum.Off; } }

        public bool IsOn { get { return !IsOff; } }

        public Output()
        {
            DeviceType = DeviceType.Output;
        }

        /// <summary>
        /// the output's display image, based on its status.
        /// </summary>
        public string Image { get { return FindResource(Status); } }

        /// <summary>
        /// the output's status text, based on its status.
        /// </summary>
        public string StatusString { get { return GetStatusTextResource(Status); } }

        /// <summary>
        /// Only exact Off or On in the low byte give a colour; every other value is grey.
        /// </summary>
        public static string FindResource(int status)
        {
            string image = "output_grey";

            if (status != -1)
            {
                int ls = status & 0xff;
                if (ls == (int)OutputStatusEnum.Off)
                    image = "output_red";
                else if (ls == (int)OutputStatusEnum.On)
                    image = "output_green";
                else if (ls == (int)OutputStatusEnum.Unknown)
                    image = "output_grey";
                else image = "output_grey";
            }
            return image;
        }

        /// <summary>
        /// get the output status text, based on its status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns></returns>
        public static string GetStatusTextResource(int status)
        {
            // Same decoding as FindResource, so the text and the icon always agree.
            string text = Strings.Status_Unknown;

            if (status != -1)
            {
                int ls = status & 0xff;
                if (ls == (int)OutputStatusEnum.Off)
                    text = Strings.Status_Off;
                else if (ls == (int)OutputStatusEnum.On)
                    text = Strings.Status_On;
                else if (ls == (int)OutputStatusEnum.Unknown)
                    text = Strings.Status_Unknown;
                else text = Strings.Status_Unknown;
            }

            return text;
        }
    }
}
