namespace NORLETO.Integra.Mobile.Common
{
    public enum RequestCode
    {
        /// <summary>
        /// Codes start at 1, so Create is 1 and Update is 2.
        /// </summary>
        Create = 1, Update
    }
}
