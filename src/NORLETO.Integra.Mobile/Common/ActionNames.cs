namespace NORLETO.Integra.Mobile.Common
{
    public enum ActionNames
    {
        /// <summary>
        /// Default value (0), meaning no create, read, update or delete action.
        /// </summary>
        None,
        Create,
        Read,
        Update,
        Delete
    }
}
