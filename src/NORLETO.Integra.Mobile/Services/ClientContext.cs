using System;
using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Services
{
    /// <summary>
    /// Service client context
    /// </summary>
    public class ClientContext
    {
        private static readonly string BASE_URL_FORMAT = "{0}://{1}:{2}/";
        private static readonly string DEFAULT_PORT = "8143";
        private static readonly string DEFAULT_PROTOCOL = "https";

        /// <summary>
        /// Static, so the setting is shared by the whole app; each property getter below reads the
        /// current values when it is called.
        /// </summary>
        public static string Protocol { get; set; } = DEFAULT_PROTOCOL;
        public static string Server { get; set; }
        public static string Port { get; set; } = DEFAULT_PORT;
        public static string BaseServiceUri
        {
            get
            {
                // Protocol and Port start at their defaults until they are set.
                return string.Format(BASE_URL_FORMAT, Protocol, Server, Port);
            }
        }

        /// <summary>
        /// Default c'tor
        /// </summary>
        public ClientContext()
        {
            // Construction resets the shared static Protocol and Port, overwriting any earlier
            // values.
            Protocol = DEFAULT_PROTOCOL;
            Port = DEFAULT_PORT;
        }

        private static void CheckContext()
        {
            // Only Server is checked; Protocol and Port have defaults.
            if (string.IsNullOrEmpty(Server))
                throw new ArgumentNullException("Server must be specified.");
        }
        /// <summary>
        /// Cardholder area service
        /// </summary>
        public static CardholderAreaClient CardholderAreaService
        {
            get
            {
                // Every access creates a new client with its own HttpClient, so callers own it and
                // should dispose it.
                CheckContext();
                CardholderAreaClient svc = new CardholderAreaClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Area service
        /// </summary>
        public static AreaClient AreaService
        {
            get
            {
                CheckContext();
                AreaClient svc = new AreaClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Access level service
        /// </summary>
        public static AccessLevelClient AccessLevelService
        {
            get
            {
                CheckContext();
                AccessLevelClient svc = new AccessLevelClient(BaseServiceUri);
                return svc;
            }
        }

        /// <summary>
        /// Card service
        /// </summary>
        public static CardClient CardService
        {
            get
            {
                CheckContext();
                CardClient svc = new CardClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Card holder service
        /// </summary>
        public static CardHolderClient CardHolderService
        {
            get
            {
                CheckContext();
                CardHolderClient svc = new CardHolderClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Door service
        /// </summary>
        public static DoorClient DoorService
        {
            get
            {
                CheckContext();
                DoorClient svc = new DoorClient(BaseServiceUri);
                return svc;
            }
        }

        /// <summary>
        /// History service
        /// </summary>
        public static HistoryClient HistoryService
        {
            get
            {
                CheckContext();
                HistoryClient svc = new HistoryClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Holiday service
        /// </summary>
        public static HolidayClient HolidayService
        {
            get
            {
                CheckContext();
                HolidayClient svc = new HolidayClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Input service
        /// </summary>
        public static InputClient InputService
        {
            get
            {
                CheckContext();
                InputClient svc = new InputClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Output service
        /// </summary>
        public static OutputClient OutputService
        {
            get
            {
                CheckContext();
                OutputClient svc = new OutputClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Ping service
        /// </summary>
        public static PingClient PingService
        {
            get
            {
                CheckContext();
                PingClient svc = new PingClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// Schedule service
        /// </summary>
        public static ScheduleClient ScheduleService
        {
            get
            {
                CheckContext();
                ScheduleClient svc = new ScheduleClient(BaseServiceUri);
                return svc;
            }
        }

        /// <summary>
        /// Site service
        /// </summary>
        public static SiteClient SiteService
        {
            get
            {
                CheckContext();
                SiteClient svc = new SiteClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// System setting service
        /// </summary>
        public static SystemSettingClient SystemSettingService
        {
            get
            {
                CheckContext();
                SystemSettingClient svc = new SystemSettingClient(BaseServiceUri);
                return svc;
            }
        }
        /// <summary>
        /// User service
        /// </summary>
        public static UserClient UserService
        {
            get
            {
                CheckContext();
                UserClient svc = new UserClient(BaseServiceUri);
                return svc;
            }
        }
    }
}
