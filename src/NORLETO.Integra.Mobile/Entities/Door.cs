/*
 * Door device whose icon name and status text are both worked out from the low byte of Status.
 * Both lookups test the lock flag first. They then check the DHO, DHO alarm, forced entry and
 * tamper flags in that fixed order, so only the first set flag decides the result. A status of -1
 * means unknown and gives the grey icon and the unknown text.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;


namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a door in the access control system.
    /// </summary>
    public class Door : Device  
    {
        #region Properties

        /// <summary>
        /// Tests the lock flag on the full Status value without masking it; a set flag means
        /// unlocked, matching the unlocked branch of both lookups.
        /// </summary>
        public bool IsUnlocked { get { return (Status & (int)DoorStatusEnum.LockStatus) == (int)DoorStatusEnum.LockStatus; } }

        /// <summary>
        /// the device's display image, based upon its status.
        /// </summary>
        public string Image { get { return FindResource(Status); } }

        /// <summary>
        /// the device's status text, based upon its status.
        /// </summary>
        public string StatusString { get { return GetStatusTextResource(Status); } }

        #endregion

        #region Constructor

        public Door()
        {
            // Marks every door as an access point, so code that branches on DeviceType treats it
            // as one.
            DeviceType = DeviceType.AccessPoint;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a status to a localized string; its flag checks mirror FindResource branch for
        /// branch, so the text and the icon always describe the same case.
        /// </summary>
        private static string GetStatusTextResource(int status)
        {
            string text = Strings.Status_Unknown;

            // A status of -1 skips every flag test and keeps the unknown text.
            if (status != -1)
            {
                // Only the low eight bits carry door state, so for example 0x1200 and 0x0000 both
                // reduce to 0x00 and give the same text.
                int ls = status & 0xff;
                // A set lock flag takes the unlocked branch. Within each branch an earlier flag
                // wins, so a DHO warning hides any alarm flag set at the same time.
                if ((ls & (int)DoorStatusEnum.LockStatus) == (int)DoorStatusEnum.LockStatus)
                {
                    // unlocked
                    if ((ls & (int)DoorStatusEnum.DHO) == (int)DoorStatusEnum.DHO)
                        text = Strings.Status_UnlockedDhoWarning;
                    else if ((ls & (int)DoorStatusEnum.DHOAlarm) == (int)DoorStatusEnum.DHOAlarm)
                        text = Strings.Status_UnlockedDhoAlarm;
                    else if ((ls & (int)DoorStatusEnum.ForcedEntryAlarm) == (int)DoorStatusEnum.ForcedEntryAlarm)
                        text = Strings.Status_UnlockedForcedEntry;
                    else if ((ls & (int)DoorStatusEnum.TemperAlarm) == (int)DoorStatusEnum.TemperAlarm)
                        text = Strings.Status_UnlockedTamerAlarm;
                    else text = Strings.Status_UnlockedNormal;
                }
                else
                {
                    // locked
                    if ((ls & (int)DoorStatusEnum.DHO) == (int)DoorStatusEnum.DHO)
                        text = Strings.Status_LockedDhoWarning;
                    else if ((ls & (int)DoorStatusEnum.DHOAlarm) == (int)DoorStatusEnum.DHOAlarm)
                        text = Strings.Status_LockedDhoAlarm;
                    else if ((ls & (int)DoorStatusEnum.ForcedEntryAlarm) == (int)DoorStatusEnum.ForcedEntryAlarm)
                        text = Strings.Status_LockedForcedEntry;
                    else if ((ls & (int)DoorStatusEnum.TemperAlarm) == (int)DoorStatusEnum.TemperAlarm)
                        text = Strings.Status_LockedTamerAlarm;
                    else text = Strings.Status_LockedNormal;
                }
            }

            return text;
        }

        /// <summary>
        /// retrieves the device's display image, based upon its status.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>The image.</returns>
        private static string FindResource(int status)
        {
            // Grey is the icon returned for status -1.
            string image = "door_grey";

            if (status != -1)
            {
                // Same low-byte mask as the text lookup, so higher bits never change the icon.
                int ls = status & 0xff;
                // Unlocked alarms use door_red and locked alarms door_red_x. DHO gives door_orange
                // in both branches, and a locked door with no flags shows door_red_lock.
                if ((ls & (int)DoorStatusEnum.LockStatus) == (int)DoorStatusEnum.LockStatus)
                {
                    // unlocked
                    if ((ls & (int)DoorStatusEnum.DHO) == (int)DoorStatusEnum.DHO)
                        image = "door_orange";
                    else if ((ls & (int)DoorStatusEnum.DHOAlarm) == (int)DoorStatusEnum.DHOAlarm)
                        image = "door_red";
                    else if ((ls & (int)DoorStatusEnum.ForcedEntryAlarm) == (int)DoorStatusEnum.ForcedEntryAlarm)
                        image = "door_red";
                    else if ((ls & (int)DoorStatusEnum.TemperAlarm) == (int)DoorStatusEnum.TemperAlarm)
                        image = "door_red";
                    else image = "door_green";
                }
                else
                {
                    // locked
                    if ((ls & (int)DoorStatusEnum.DHO) == (int)DoorStatusEnum.DHO)
                        image = "door_orange";
                    else if ((ls & (int)DoorStatusEnum.DHOAlarm) == (int)DoorStatusEnum.DHOAlarm)
                        image = "door_red_x";
                    else if ((ls & (int)DoorStatusEnum.ForcedEntryAlarm) == (int)DoorStatusEnum.ForcedEntryAlarm)
                        image = "door_red_x";
                    else if ((ls & (int)DoorStatusEnum.TemperAlarm) == (int)DoorStatusEnum.TemperAlarm)
                        image = "door_red_x";
                    else image = "door_red_lock";
                }
            }
            return image;
        }
        #endregion
    }
}
