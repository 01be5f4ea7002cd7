/*
 * Holds the server address as static settings and hands out service clients built on it. Protocol,
 * Server and Port form BaseServiceUri, and each static service property first checks that Server
 * is set, then returns a new client for that URI. Because the settings are static, a change
 * affects every client created afterwards. Clients that already exist keep the base URL they were
 * given.
 */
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

        public static string Protocol { get; set; } = DEFAULT_PROTOCOL;
        /// <summary>
        /// Has no default, so every service property throws until it is set to a non-empty value.
        /// </summary>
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
            // Building any instance resets the shared Protocol and Port to their defaults for
            // every later client, discarding values set earlier.
            Protocol = DEFAULT_PROTOCOL;
            Port = DEFAULT_PORT;
        }

        /// <summary>
        /// A null or empty Server throws ArgumentNullException before any client is built. Any
        /// other non-empty text passes this check.
        /// </summary>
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
                CheckContext();
                // Each read returns a new client with its own HttpClient, so reading the property
                // twice gives two clients. The caller owns each one and releases it through
                // BaseServiceClient.Dispose.
                return new CardholderAreaClient(BaseServiceUri);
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
                return new AreaClient(BaseServiceUri);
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
                return new AccessLevelClient(BaseServiceUri);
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
                // CardClient also has public constructors and can be built with another base URI;
                // this property always uses BaseServiceUri.
                return new CardClient(BaseServiceUri);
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
                return new CardHolderClient(BaseServiceUri);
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
                return new DoorClient(BaseServiceUri);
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
                return new HistoryClient(BaseServiceUri);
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
                return new HolidayClient(BaseServiceUri);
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
                return new InputClient(BaseServiceUri);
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
                return new OutputClient(BaseServiceUri);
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
                return new PingClient(BaseServiceUri);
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
                return new ScheduleClient(BaseServiceUri);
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
                return new SiteClient(BaseServiceUri);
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
                return new SystemSettingClient(BaseServiceUri);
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
                return new UserClient(BaseServiceUri);
            }
        }
    }
}
