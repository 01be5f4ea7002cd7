/*
 * String constants naming configuration entries: sites, server settings, the current user, server
 * suggestions and login history, plus an application key.
 */
namespace NORLETO.Integra.Mobile.Common
{
    public static class ConfigKeys
    {
        public const string APP_KEY = "rbhimc";
        public const string SITES = "Sites";
        public const string SERVER_CONFIG = "ServerConfig";
        public const string CURRENT_USER = "CurrentUser";
        public const string SERVER_SUGGEESTIONS = "ServerSuggestions";
        public const string LOGIN_HISTORY = "LoginHistory";
    }
}
