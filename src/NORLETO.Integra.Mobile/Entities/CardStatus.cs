namespace NORLETO.Integra.Mobile.Entities
{
    public enum CardStatus
    {
        /// <summary>
        /// Active is 0, so a default CardStatus value means Active.
        /// </summary>
        Active = 0, Inactive, Stolen, Destroyed, Expired, Lost, Suspended, Pending 
    }
}
