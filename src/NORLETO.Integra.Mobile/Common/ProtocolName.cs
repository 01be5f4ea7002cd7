namespace NORLETO.Integra.Mobile.Common
{
    /// <summary>
    /// Upper-case protocol names HTTP and HTTPS as string constants.
    /// </summary>
    public static class ProtocolName
    {
        public const string HTTP = "HTTP";
        public const string HTTPS = "HTTPS";
    }
}
