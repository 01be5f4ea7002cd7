using System;
using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a card in the access control DB
    /// </summary>
    public class Card 
    {
        /// <summary>
        /// Defaults applied by the constructor, so a new card starts with these dates unless it is
        /// given others.
        /// </summary>
        public static readonly DateTime DEFAULT_EXPIRATE_DATE = new DateTime(2038, 1, 1);
        public static readonly DateTime DEFAULT_VOID_DATE = new DateTime(2000, 1, 1);

        /// <summary>
        /// gets or sets f card ID.
        /// </summary>
        /// <value>The f card ID.</value>
        public int fCardID { get; set; }
        /// <summary>
        /// gets or sets card number.
        /// </summary>
        /// <value>The card number.</value>
        public string CardNumber { get; set; }
        /// <summary>
        /// gets or sets card name.
        /// </summary>
        /// <value>The name of the card.</value>
        public string CardName { get; set; }
        /// <summary>
        /// gets or sets expiry date.
        /// </summary>
        /// <value>The expiry date.</value>
        public DateTime ExpiryDate { get; set; }
        /// <summary>
        /// gets or sets the card use count.
        /// </summary>
        /// <value>The use count.</value>
        public int UseCount { get; set; }
        /// <summary>
        /// gets or sets the card options1.
        /// </summary>
        /// <value>The options1.</value>
        public int Options1 { get; set; }
        /// <summary>
        /// gets or sets the card access level.
        /// </summary>
        /// <value>The access level.</value>
        public int AccessLevel { get; set; }
        /// <summary>
        /// gets or sets the card status.
        /// </summary>
        /// <value>The status.</value>
        public int Status { get; set; }
        /// <summary>
        /// gets or sets the card pincode.
        /// </summary>
        /// <value>The PIN.</value>
        public int PIN { get; set; }
        /// <summary>
        /// gets or sets the card timestamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="Card"/> can set other cards output.
        /// </summary>
        /// <value><c>true</c> if supervisor; otherwise, <c>false</c>.</value>
        public bool Supervisor { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="Card"/> escort is required.
        /// </summary>
        /// <value><c>true</c> if [EU required]; otherwise, <c>false</c>.</value>
        public bool EURequired { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="Card"/> can disable door pots and PIR.
        /// </summary>
        /// <value><c>true</c> if handicap; otherwise, <c>false</c>.</value>
        public bool Handicap { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="Card"/> overrides antipassback.
        /// </summary>
        /// <value><c>true</c> if [high security priv]; otherwise, <c>false</c>.</value>
        public bool HighSecurityPriv { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this <see cref="Card"/> can give access to PIN only doors.
        /// </summary>
        /// <value><c>true</c> if [unlock priv]; otherwise, <c>false</c>.</value>
        public bool UnlockPriv { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether [ignore APB].
        /// </summary>
        /// <value><c>true</c> if [ignore APB]; otherwise, <c>false</c>.</value>
        public bool IgnoreAPB { get; set; }
        /// <summary>
        /// gets or sets the void date.
        /// </summary>
        /// <value>The void date.</value>
        public DateTime VoidDate { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether [link execute priv].
        /// </summary>
        /// <value><c>true</c> if [link execute priv]; otherwise, <c>false</c>.</value>
        public bool LinkExecutePriv { get; set; }
        /// <summary>
        /// gets or sets the type of the card.
        /// </summary>
        /// <value>The type of the card.</value>
        public int CardType { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether [ignore auto void].
        /// </summary>
        /// <value><c>true</c> if [ignore auto void]; otherwise, <c>false</c>.</value>
        public bool IgnoreAutoVoid { get; set; }
        /// <summary>
        /// gets or sets a value indicating whether this object is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty { get; set; }
        /// <summary>
        /// gets or set the Card holder name
        /// </summary>
        public string HolderName { get; set; }
        /// <summary>
        /// gets or set the Card holder last/family name
        /// </summary>
        public string HolderSurname { get; set; }
        /// <summary>
        /// gets or set the Card holder first/given name
        /// </summary>
        public string HolderFirstname { get; set; }
        /// <summary>
        /// original access level of card,
        /// use for find member in cardholderarea's card
        /// </summary>

        public int OriginalAccessLevel { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="Card"/> class.
        /// </summary>
        public Card()
        {
            //reset values
            ExpiryDate = DEFAULT_EXPIRATE_DATE;
            // TimeStamp comes from the device clock in local time when the card is created, and
            // Clone then overwrites it with the source value.
            CardType = 0;
            TimeStamp = DateTime.Now;
            VoidDate = DEFAULT_VOID_DATE;
            IgnoreAutoVoid = false;
            // A new card starts with UseCount 255 and Options1 16 unless the caller sets other
            // values.
            UseCount = 255;
            Options1 = 16;
        }

        /// <summary>
        /// Makes a deep copy of the <see cref="Card"/> object. All references are copied.
        /// </summary>
        /// <returns>Instance of a deep copy of the object.</returns>
        public Card Clone()
        {
            // Every property is copied field by field; a property added to Card must also be added
            // here, or the copy silently gets the constructor default.
            Card copy = new Card
            {
                Status = Status,
                AccessLevel = AccessLevel,
                CardName = CardName,
                CardNumber = CardNumber,
                CardType = CardType,
                EURequired = EURequired,
                ExpiryDate = ExpiryDate,
                fCardID = fCardID,
                Handicap = Handicap,
                HighSecurityPriv = HighSecurityPriv,
                IgnoreAPB = IgnoreAPB,
                IgnoreAutoVoid = IgnoreAutoVoid,
                LinkExecutePriv = LinkExecutePriv,
                Options1 = Options1,
                PIN = PIN,
                Supervisor = Supervisor,
                TimeStamp = TimeStamp,
                UnlockPriv = UnlockPriv,
                UseCount = UseCount,
                VoidDate = VoidDate,
                HolderFirstname = HolderFirstname,
                HolderName = HolderName,
                HolderSurname = HolderSurname,
                OriginalAccessLevel = OriginalAccessLevel,
                IsDirty = IsDirty,
            };
            return copy;
        }
    }
}
