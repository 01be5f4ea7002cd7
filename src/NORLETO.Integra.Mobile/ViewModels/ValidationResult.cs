namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// ErrorFlag values set by the server and login view models; 0 means valid.
    /// </summary>
    public static class ValidationResult
    {
        public const int MISSING_SERVER = 1;
        public const int MISSING_PORT = 2;
        public const int MISSING_USERNAME = 3;
        public const int MISSING_PASSWORD = 4;
    }
}
