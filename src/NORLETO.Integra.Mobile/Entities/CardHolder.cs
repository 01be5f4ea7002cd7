using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Entities
{
    /// <summary>
    /// represents a cardholder in the access control DB
    /// </summary>
    public class CardHolder
    {
        #region members

        /// <summary>
        /// Fields back the name properties without any extra logic, so they behave just like auto
        /// properties.
        /// </summary>
        private string _name;
        private string _firstName;
        private string _lastName;

        #endregion

        #region properties

        /// <summary>
        /// gets or sets the fID for the cardholder.
        /// </summary>
        /// <value>
        /// The fID.
        /// </value>
        public int fSiteID { get; set; }

        /// <summary>
        /// gets or sets the cardholder's unique ID.
        /// </summary>
        /// <value>
        /// The card ID.
        /// </value>
        public int CardID { get; set; }

        /// <summary>
        /// gets or sets the name of the cardholder.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// gets or sets the surname of the cardholder.
        /// </summary>
        /// <value>
        /// The surname.
        /// </value>
        public string Surname
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        /// <summary>
        /// gets or sets the firstname of the cardholder.
        /// </summary>
        /// <value>
        /// The firstname.
        /// </value>
        public string Firstname
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        /// <summary>
        /// gets or sets the cardholder initials.
        /// </summary>
        /// <value>
        /// The initials.
        /// </value>
        public string Initials { get; set; }

        /// <summary>
        /// gets or sets the cardholder street.
        /// </summary>
        /// <value>
        /// The street.
        /// </value>
        public string Street { get; set; }

        /// <summary>
        /// gets or sets the cardholder city.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        public string City { get; set; }

        /// <summary>
        /// gets or sets the cardholder postal code.
        /// </summary>
        /// <value>
        /// The postal.
        /// </value>
        public string Postal { get; set; }

        /// <summary>
        /// gets or sets the cardholder state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public string State { get; set; }

        /// <summary>
        /// gets or sets the cardholder country
        /// </summary>
        /// <value>
        /// The country.
        /// </value>
        public string Country { get; set; }

        /// <summary>
        /// gets or sets the cardholder phone.
        /// </summary>
        /// <value>
        /// The phone.
        /// </value>
        public string Phone { get; set; }

        /// <summary>
        /// gets or sets the cardholder email.
        /// </summary>
        /// <value>
        /// The e mail.
        /// </value>
        public string EMail { get; set; }

        /// <summary>
        /// gets or sets the cardholder extensions.
        /// </summary>
        /// <value>
        /// The ext.
        /// </value>
        public string Ext { get; set; }

        /// <summary>
        /// gets or sets the notes.
        /// </summary>
        /// <value>
        /// The notes.
        /// </value>
        public string Notes { get; set; }

        /// <summary>
        /// gets or sets the department.
        /// </summary>
        /// <value>
        /// The department.
        /// </value>
        public string Department { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether this instance
        /// is dirty and should be updated on server.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty { get; set; }

        /// <summary>
        /// gets a value indicating if the cardholder has cards
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has cards; otherwise, <c>false</c>.
        /// </value>
        public bool HasCards
        {
            // Cards can be set to null from outside or by deserialization, so it is null-checked
            // before counting.
            get { return Cards != null && Cards.Count() > 0; }
        }

        /// <summary>
        /// gets or sets the first card's card number
        /// </summary>
        [JsonIgnore]
        public string CardNumber
        {
            // Only the getter is guarded. The setter throws when Cards is empty or null, and Trim
            // throws when value is null.
            get { return HasCards ? Cards[0].CardNumber : string.Empty; }
            set { Cards[0].CardNumber = value.Trim(); }
        }

        /// <summary>
        /// gets or sets the first card's access level
        /// </summary>
        [JsonIgnore]
        public int CardAccessLevel
        {
            // Returns 0 when there are no cards. The setter needs at least one card already in the
            // list.
            get { return HasCards ? Cards[0].AccessLevel : 0; }
            set { Cards[0].AccessLevel = value; }
        }

        /// <summary>
        /// gets or sets the first card's status
        /// </summary>
        [JsonIgnore]
        public int CardStatus
        {
            // Returns 0 when there are no cards. The setter needs at least one card already in the
            // list.
            get { return HasCards ? Cards[0].Status : 0; }
            set { Cards[0].Status = value; }
        }

        /// <summary>
        /// gets or sets the list of cards
        /// </summary>
        public List<Card> Cards { get; set; }

        #endregion

        #region constructor

        public CardHolder()
        {
            // Starts empty, so HasCards is false and the Card* setters throw until a card is
            // added.
            Cards = new List<Card>();
        }

        #endregion

        #region methods

        /// <summary>
        /// Makes a deep copy of the <see cref="CardHolder"/> object. All references are copied.
        /// </summary>
        /// <returns>Instance of a deep copy of the object.</returns>
        public CardHolder Clone()
        {
            // IsDirty is not in this list, so a clone always starts with IsDirty false.
            CardHolder copy = new CardHolder
            {
                fSiteID = fSiteID,
                CardID = CardID,
                Name = Name,
                Firstname = Firstname,
                Surname = Surname,
                Initials = Initials,
                Street = Street,
                City = City,
                Postal = Postal,
                State = State,
                Country = Country,
                Phone = Phone,
                EMail = EMail,
                Ext = Ext,
                Notes = Notes,
                Department = Department,
                Cards = new List<Card>(),
            };

            // Throws if Cards is null. Each card gets its own Card.Clone, so editing the copy's
            // cards does not change the original.
            foreach (var card in Cards)
            {
                copy.Cards.Add(card.Clone());
            }

            return copy;
        }

        #endregion
    }
}
