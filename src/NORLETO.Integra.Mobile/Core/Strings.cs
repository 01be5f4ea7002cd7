/*
 * Holds the app's fixed display texts and a few numeric maxima as public static fields, grouped
 * into status labels, general screen text, and long and short day names. The fields are neither
 * const nor readonly, so any code can reassign one at run time and every later reader sees the new
 * value.
 */
namespace NORLETO.Integra.Mobile.Core
{
	/// <summary>
	/// With no access modifier the class is internal, so only this assembly can read these fields.
	/// </summary>
	class Strings
	{
		/// <summary>
		/// Status texts, from unknown and panel offline through on and off, armed and disarmed
		/// states, and the unlocked and locked variants.
		/// </summary>
		public static string Status_Unknown = "Unknown";
		public static string Status_PanelOffline = "Panel Offline";
		public static string Status_On = "On";
		public static string Status_Off = "Off";
		public static string Status_ArmedNormal = "Armed Normal";
		public static string Status_ArmedAlarm = "Armed Alarm";
		public static string Status_DisarmedAbnormal = "Disarmed Abnormal";
		public static string Status_DisarmedTrouble = "Disarmed Trouble";
		public static string Status_DisarmedNormal = "Disarmed Normal";
		/// <summary>
		/// The unlocked group and the locked group below mirror each other state for state: DHO
		/// warning, DHO alarm, forced entry, tamer alarm and normal.
		/// </summary>
		public static string Status_UnlockedDhoWarning = "Unlocked DHO Warning";
		public static string Status_UnlockedDhoAlarm = "Unlocked DHO Alarm";
		public static string Status_UnlockedForcedEntry = "Unlocked Forced Entry";
		public static string Status_UnlockedTamerAlarm = "Unlocked Tamer Alarm";
		public static string Status_UnlockedNormal = "Unlocked Normal";
		public static string Status_LockedDhoWarning = "Locked DHO Warning";
		public static string Status_LockedDhoAlarm = "Locked DHO Alarm";
		public static string Status_LockedForcedEntry = "Locked Forced Entry";
		public static string Status_LockedTamerAlarm = "Locked Tamer Alarm";
		public static string Status_LockedNormal = "Locked Normal";

        /// <summary>
        /// Succeeded is a text value, not a flag, so it can only be compared as a string.
        /// </summary>
        public static string Succeeded = "Succeeded";
        /// <summary>
        /// max_card_number, max_lname and max_fname are int values rather than texts; changing one
        /// changes it for every reader in the app.
        /// </summary>
        public static int max_card_number = 15;
        public static int max_lname = 50;
        public static int max_fname = 50;
        public static string AccessLevel = "Access Level";
        public static string AccessPointName = "Access Point";
        public static string Assign = "Assign";
        /// <summary>
        /// ApplicationName and app_name are separate fields with different texts, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public static string ApplicationName = "NORLETO Integra Mobile Client";
        public static string app_name = "Integra - AxiomLite Mobile";
        public static string Cancel = "Cancel";
        public static string CardHolderDetails = "Card Holder Details";
        public static string CardNumber = "Card Number";
        public static string Cards = "Cards";
        public static string CheckAll = "Check All";
        public static string Command = "Command";
        public static string CompanyName = "NORLETO Access";
        public static string Confirm = "Confirm";
        public static string ConfirmExit = "Are you sure you want to exit?";
        /// <summary>
        /// Progress texts such as this one end with a space and three dots, and most of the other
        /// in-progress and cancelled messages below follow that form.
        /// </summary>
        public static string ConnectingServer = "Connecting server ...";
        public static string ConnectingIntegra = "Connecting Integra ...";
        /// <summary>
        /// The text ends with a colon and a space, so a server name can be appended directly.
        /// </summary>
        public static string CurrentServerC = "Current Server: ";
        public static string CreatingNewRecord = "Creating new records ...";
        public static string CreationCancelled = "Creation cancelled ...";
        public static string CreateHoliday = "Create Holiday";
        public static string CreateSchedule = "Create Schedule";
        public static string Description = "Description";
        public static string Door = "Door";
        public static string DownloadNow = "Download Now";
        public static string EditCardHolder = "Edit Card Holder";
        public static string EditCard = "Edit Card";
        public static string EditHoliday = "Edit Holiday";
        public static string EditSchedule = "Edit Schedule";
        public static string EndDate = "End Date";
        public static string EndTime = "End Time";
        public static string Error = "Error";
        /// <summary>
        /// Error texts are whole sentences ending with an exclamation mark or a full stop, so they
        /// can be shown as they are.
        /// </summary>
        public static string Error_CardNumberExists = "Card number already exists!";
        public static string Error_DescriptionExists = "Description already exists!";
        public static string Error_TryAgain = "Error occurred, please try again later!";
        public static string ErrorUnknown_TryAgain = "Unknown error, please try again later!";
        public static string Exists = "Exists";
        public static string FailedToCreate = "Failed to create.";
        public static string FailedToUpdate = "Failed to update.";
        public static string FirstName = "First Name";
        public static string GrantAccess = "Grant Access";
        public static string Hisroty = "History";
        public static string HolidayDetails = "Holiday Details";
        public static string Info = "Info";
        public static string InvalidEndDate = "End date should be later than Start date.";
        public static string InvalidId = "Invalid ID.";
        public static string InvalidNumber = "Invalid number";
        public static string LastName = "Last Name";
        public static string Lock = "Lock";
        public static string LoadingSites = "Loading sites ...";
        public static string Login = "Log in";
        public static string LoggingIn = "Logging in ...";
        public static string LoginFailed = "Log in failed!";
        public static string LoginCancelled = "Log in cancelled!";
        /// <summary>
        /// This text ends with a trailing space after the dots, which is kept when another string
        /// is appended.
        /// </summary>
        public static string LostWifi = "Wifi lost ... ";
        public static string Name = "Name";
        public static string New = "New";
        public static string NewCardHolder = "New Card Holder";
        public static string NewCard = "New Card";
        public static string NoLicense = "No License!";
        public static string NoRecordsFound = "No records found!";
        public static string NotConnectedToNetwork = "Not connected to network!";
        public static string NotCurrentSite = "Not current site, please contact admin!";
        public static string NotRegistered = "Not registered!";
        public static string OK = "OK";
        public static string PanelName = "Panel";
        public static string Password = "Password";
        public static string Required_password = "Password required";
        public static string Required_card_name = "Card name required";
        /// <summary>
        /// Eight period labels, numbered from 1 to 8 in both the field names and the texts.
        /// </summary>
        public static string Period1 = "Period 1";
        public static string Period2 = "Period 2";
        public static string Period3 = "Period 3";
        public static string Period4 = "Period 4";
        public static string Period5 = "Period 5";
        public static string Period6 = "Period 6";
        public static string Period7 = "Period 7";
        public static string Period8 = "Period 8";
        public static string PleaseWait = "Please wait ...";
        public static string Port = "Port";
        public static string Required_port = "Port required";
        /// <summary>
        /// Prompt_ texts are complete sentences ending with a full stop; the server-name prompt
        /// accepts either a name or an IPv4 address.
        /// </summary>
        public static string Prompt_IncorrectUserNamePassword = "Incorrect user name or password.";
        public static string Prompt_InvalidIPAddress = "Invalid IP address.";
        public static string Prompt_NoSiteRegistered = "No sites registered for this server.";
        public static string Prompt_ProvideServerName = "Please provide server's name or IPv4 Address.";
        public static string Prompt_UnreachableHost = "Cannot connect to server.";
        public static string Protocol = "Protocol";
        public static string Required = "Required";
        public static string Save = "Save";
        public static string ScheduleDetail = "Schedule Detail";
        public static string Search = "Search";
        public static string SearchCardHolder = "Search Card Holder";
        public static string SearchAnEvent = "Search an event ...";
        public static string SearchAnInput = "Search an input ...";
        public static string SearchAnOutput = "Search an output ...";
        public static string SearchCardNubmer = "Search by Card Number";
        public static string SearchFirstName = "Search by First Name";
        public static string SearchLastName = "Search by Last Name";
        public static string Server = "Server";
        public static string Sites = "Sites";
        public static string StartDate = "Start Date";
        public static string StartTime = "Start Time";
        public static string Status = "Status";
        /// <summary>
        /// The Required_ texts name the single missing field each one refers to; the user-name text
        /// is capitalised differently from the rest.
        /// </summary>
        public static string Required_cardnumber = "Card number required";
        public static string Required_firstname = "First name required";
        public static string Required_lastname = "Last name required";
        public static string Required_description = "Description required";
        public static string invalid_cardnumber = "Card number is invalid";
        /// <summary>
        /// The two Title_CardEditActivity_ fields form a pair, one for editing an existing card and
        /// one for creating a new one.
        /// </summary>
        public static string Title_CardEditActivity_Edit = "Edit Existing Card";
        public static string Title_CardEditActivity_Create = "Create New Card";
        public static string Unlock = "Unlock";
        public static string UpdateCardHolder = "Update Card Holder";
        public static string UpdatingCanceled = "Updating canceled ...";
        public static string UpdatingRecord = "Updating record ...";
        public static string UserName = "User Name";
        public static string Required_username = "UserName Required";
        public static string VersionNumber = "Version Number ";
        public static string Warning = "Warning";
        public static string OperationCanceled = "Operation canceled ...";
        public static string OperationFailed = "Operation failed ...";
        public static string SiteNotRegistered = "Selected site was not registered.";
        /// <summary>
        /// SearchTabTitle, MenuSearch, Search and SearchTitle-like fields share the text Search but
        /// are separate fields, so each can be changed on its own.
        /// </summary>
        public static string SearchTabTitle = "Search";
        public static string FavoritesTabTitle = "Favorites";
        public static string SearchHint = "Find card number";
        public static string MenuSearch = "Search";
        public static string MenuFavorite = "Favorite";
        /// <summary>
        /// A full sentence shown when the favorites list is empty.
        /// </summary>
        public static string NoFavoritesText = "You do not have any favorites. Add them by searching for someone.";
        public static string SearchingText = "Searching...";
        public static string NoSearchResultsText = "No results";

        /// <summary>
        /// Long day names run from Sunday to Saturday, with Holiday added as an eighth entry after
        /// the week.
        /// </summary>
        public static string Sunday = "Sunday";
        public static string Monday = "Monday";
        public static string Tuesday = "Tuesday";
        public static string Wednesday = "Wednesday";
        public static string Thursday = "Thursday";
        public static string Friday = "Friday";
        public static string Saturday = "Saturday";
        public static string Holiday = "Holiday";

        /// <summary>
        /// Short names are mostly three letters, but Thursday_Short has four and Holiday_Short is
        /// the full word, so their widths differ.
        /// </summary>
        public static string Sunday_Short = "Sun";
        public static string Monday_Short = "Mon";
        public static string Tuesday_Short = "Tue";
        public static string Wednesday_Short = "Wed";
        public static string Thursday_Short = "Thur";
        public static string Friday_Short = "Fri";
        public static string Saturday_Short = "Sat";
        public static string Holiday_Short = "Holiday";
    }
}
