/*
 * Holds the relative route templates of the REST service as constants. The clients fill the
 * numbered placeholders with string.Format, or pass a template with its values to the base-class
 * helpers. Each template's placeholder order must therefore match the argument order at its call
 * site.
 */
namespace NORLETO.Integra.Mobile.Services
{
    public class RestRouteTable
    {
        public const string AllCardsInArea_Get = "api/cardlog/{0}/{1}";
        public const string CardInArea_Get = "api/cardlogcard/{0}/{1}";
        public const string CardholderInArea_Get = "api/cardlogcardholder/{0}/{1}";
        public const string Area_Get = "api/area/{0}";

        public const string AccessLevel_Get = "api/al/{0}";

        public const string Card_Get = "api/c/{0}/{1}";
        public const string Card_ExistsCardNumber = "api/c/ex/{0}/{1}";
        public const string Card_GetSuggestions = "api/c/sg/{0}/{1}";
        public const string Card_Post = "api/c/{0}";
        public const string Card_Put = "api/c/{0}";

        public const string CardHolder_Get = "api/ch/{0}";
        public const string CardHolder_GetByCardNumber = "api/ch/{0}/{1}";
        public const string CardHolder_GetFirstNameSuggestions = "api/ch/sg/{0}/{1}/fn";
        public const string CardHolder_GetLastNameSuggestions = "api/ch/sg/{0}/{1}/ln";
        public const string CardHolder_Post = "api/ch/{0}";
        public const string CardHolder_UpdateCardHolder = "api/ch/upd/{0}";

        /// <summary>
        /// Door routes: {0} is the site; status takes the door id as {1}, and the post route takes
        /// the device id and numeric command as {1} and {2}.
        /// </summary>
        public const string Door_GetDoorsWithStatus = "api/dr/{0}/e";                    //uses ...dr/... instead of .../door/...
        public const string Door_GetDoorStatus = "api/dr/status/{0}/{1}";                //uses .../dr/... instead of .../door/...
        public const string Door_Post = "api/dr/{0}/{1}/{2}";                            //uses .../dr/... instead of .../door/...

        public const string History_GetAllEvents = "api/ae/a/{0}/{1}/{2}/{3}";
        /// <summary>
        /// By door the order is locale, site, panel id, device id, backward days, max limit and
        /// comma-joined log groups; the card route replaces panel and device ids with one card id.
        /// </summary>
        public const string History_GetEventsByDoor = "api/ae/d/{0}/{1}/{2}/{3}/{4}/{5}/{6}";
        public const string History_GetEventsByCard = "api/ae/c/{0}/{1}/{2}/{3}/{4}/{5}";

        /// <summary>
        /// Holiday routes take the site as {0}; create and update add downloadNow, exists adds name
        /// and number, and delete adds the holiday id, then downloadNow.
        /// </summary>
        public const string Holiday_RetrieveAll = "api/hd/{0}";
        public const string Holiday_ExistsHoliday = "api/hd/e/{0}/{1}/{2}";
        public const string Holiday_Post = "api/hd/c/{0}/{1}";
        public const string Holiday_UpdateHoliday = "api/hd/u/{0}/{1}";
        public const string Holiday_DeleteHoliday = "api/hd/d/{0}/{1}/{2}";

        /// <summary>
        /// Input routes: {0} is the site; status takes the input id, and the post route takes the
        /// device id and command as InputClient passes them.
        /// </summary>
        public const string Input_GetDoorsWithStatus = "api/ip/{0}/e";           //uses ...ip/... instead of .../input/...
        public const string Input_GetInputStatus = "api/ip/status/{0}/{1}";      //uses .../ip/... instead of .../input/...
        public const string Input_Post = "api/ip/{0}/{1}/{2}";                   //uses .../ip/... instead of .../input/...

        public const string Language_Get = "api/lang";

        public const string Login_Post = "api/Login";

        /// <summary>
        /// Output routes mirror the input ones, with the output id for status and the device id and
        /// command for posts.
        /// </summary>
        public const string Outputs_GetDoorsWithStatus = "api/op/{0}/e";                 //uses ...op/... instead of .../output/...
        public const string Outputs_GetOutputStatus = "api/op/status/{0}/{1}";           //uses .../op/... instead of .../output/...
        public const string Outputs_Post = "api/op/{0}/{1}/{2}";                         //uses .../op/... instead of .../output/...
        
        public const string Ping_Get = "api/Ping";

        /// <summary>
        /// Schedule routes follow the holiday layout: site first, then downloadNow for create and
        /// update, or schedule id then downloadNow for delete.
        /// </summary>
        public const string Schedule_Get = "api/sc/{0}";
        public const string Schedule_GetWithTimeZones = "api/sc/a/{0}";
        public const string Schedule_Post = "api/sc/c/{0}/{1}";
        public const string Schedule_Update = "api/sc/u/{0}/{1}";
        public const string Schedule_Delete = "api/sc/d/{0}/{1}/{2}";

        /// <summary>
        /// The two site routes have no placeholders and are requested exactly as written.
        /// </summary>
        public const string Site_Get = "api/st";
        public const string Site_GetCurrentSite = "api/st/c";

        public const string SystemSetting_Get = "api/ss/{0}/{1}";
        /// <summary>
        /// {0} is the site id passed to SystemSettingClient.GetCompanySettings.
        /// </summary>
        public const string SystemSetting_GetCompanySettings = "api/ss/{0}";

        /// <summary>
        /// Filled with the escaped user name, the escaped password and the site id, in that order.
        /// </summary>
        public const string User_Get = "api/u/{0}/{1}/{2}";
    }
}
