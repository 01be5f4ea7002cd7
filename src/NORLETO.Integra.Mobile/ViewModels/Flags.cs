namespace NORLETO.Integra.Mobile.ViewModels
{
    /// <summary>
    /// ErrorFlag values set by CardViewModel's validation.
    /// </summary>
    public static class Flags
    {
        public const int CardNumber = 1;
        public const int CardName = 2;
        public const int CardNumberUnique = 4;
        public const int CardNumberInvalid = 5;
    }
}
