/*
 * Edits one card holder and that holder's first card, for both create and update. The name setters
 * write to the holder and rebuild its full name, and the card setters write to Cards[0]. Each
 * setter sets a dirty flag, and ValidateUpdate reads those flags to decide whether anything
 * changed. Create and Update send SelectedItem and SiteID to the card holder service with the
 * caller's cancellation token. Validation runs its checks in a fixed order and stops at the first
 * failure, leaving ErrorFlag at that check's number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class CardHolderViewModel : ViewModelBase
    {
        /// <summary>
        /// The order of these members must match the names the constructor adds to
        /// _observableProperties, because setters index that list by the enum's integer value.
        /// </summary>
        private enum ObserverblePropName
        {
            None,
            CardNumber,
            FirstName,
            LastName,
            AccessLevel,
            Status,
            ExpiryDate
        }

        CardHolderClient _cardHolderService;
        CardHolder _oSelectedItem;
        CardHolder _selectedItem;

        public override string Tag
        {
            get { return "CardHolderViewModel"; }
        }

        /// <summary>
        /// Returns the holder's own card collection, not a copy made here.
        /// </summary>
        public IEnumerable<Card> GetCards()
        {
            return _selectedItem.Cards;
        }

        /// <summary>
        /// Raises a change notification and marks the first card dirty only when the value really
        /// differs.
        /// </summary>
        public DateTime CardExpiryDate { get => _selectedItem.Cards[0].ExpiryDate; set { if (_selectedItem.Cards[0].ExpiryDate != value) { _selectedItem.Cards[0].ExpiryDate = value; _selectedItem.Cards[0].IsDirty = true; OnPropertyChanged(_observableProperties[(int)ObserverblePropName.ExpiryDate]); } } }

        /// <summary>
        /// Every card property reads Cards[0], so the holder must have at least one card before any
        /// of them is used.
        /// </summary>
        public string CardNumber { get => _selectedItem.Cards[0].CardNumber; set { if (!string.Equals(_selectedItem.Cards[0].CardNumber, value)) { _selectedItem.Cards[0].CardNumber = value; _selectedItem.Cards[0].IsDirty = true; OnPropertyChanged(_observableProperties[(int)ObserverblePropName.CardNumber]); } } }

        /// <summary>
        /// Marks the holder dirty on every assignment, even when the value is unchanged. It keeps
        /// Name as first and last name joined by one space: Firstname "Ann" and Surname "Lee" give
        /// Name "Ann Lee".
        /// </summary>
        public string FirstName { get => _selectedItem.Firstname; set { _selectedItem.Firstname = value; var name = _selectedItem.Firstname + " " + _selectedItem.Surname; if (!string.Equals(_selectedItem.Name, name)) { _selectedItem.Name = name; } _selectedItem.IsDirty = true; } }
        public string LastName { get => _selectedItem.Surname; set { _selectedItem.Surname = value; var name = _selectedItem.Firstname + " " + _selectedItem.Surname; if (!string.Equals(_selectedItem.Name, name)) { _selectedItem.Name = name; } _selectedItem.IsDirty = true; } }
        /// <summary>
        /// AccessLevel and Status are stored on the holder but mark the first card dirty, not the
        /// holder. Neither raises a change notification.
        /// </summary>
        public int AccessLevel { get => _selectedItem.CardAccessLevel; set { _selectedItem.CardAccessLevel = value; _selectedItem.Cards[0].IsDirty = true; } }
        public int Status { get => _selectedItem.CardStatus; set { _selectedItem.CardStatus = value; _selectedItem.Cards[0].IsDirty = true; } }

        // Defines access to Model entity.
        public CardHolderClient CardHolderService
        {
            get
            {
                if (_cardHolderService == null)
                    _cardHolderService = ClientContext.CardHolderService;

                return _cardHolderService;
            }
        }

        // Defines currently selected item from a list.
        public CardHolder SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
            }
        }

        // Initializes view model.
        public CardHolderViewModel(string siteId, CardHolder selectedItem = null)
            : base(siteId)
        {
            // With no holder passed in, a new CardHolder is edited, so SelectedItem is non-null
            // after construction.
            if (selectedItem == null)
            {
                _selectedItem = new CardHolder();
                _oSelectedItem = _selectedItem.Clone();
            }
            else
            {
                _selectedItem = selectedItem;
                _oSelectedItem = selectedItem.Clone();
            }

            // Index 0 is "None", so (int)ObserverblePropName.ExpiryDate is 6 and selects
            // "ExpiryDate" as the name to notify.
            _observableProperties.AddRange(new string[]{
				"None"
                ,"CardNumber"
				,"FirstName"
				,"LastName"
				,"AccessLevel"
				,"Status"
				,"ExpiryDate"
			});
        }

        public IEnumerable<CardHolder> GetCardHolders()
        {
            return CardHolderService.GetAllForSite(SiteID);
        }

        protected override Task<ActionResult> Create(CancellationToken ct)
        {
            return ClientContext.CardHolderService.CreateCardHolder(SelectedItem, SiteID, ct);
        }

        protected override Task<ActionResult> Update(CancellationToken ct)
        {
            return ClientContext.CardHolderService.UpdateCardHolder(SelectedItem, SiteID, ct);
        }

        // Implements validation for Item creation.
        protected override void ValidateCreation()
        {
            Errors.Clear();


            // Each check returns true when its rule is broken. ErrorFlag is set inside the check,
            // so it records the last check that ran.
            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return string.IsNullOrEmpty(CardNumber);
            }, "Empty card number");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 2;
                return string.IsNullOrEmpty(FirstName);
            }, "Empty first name");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 3;
                return string.IsNullOrEmpty(LastName);
            }, "Empty last name");
            if (!IsValid) return;

            // The uniqueness lookup runs before the numeric check. A non-numeric number that
            // already exists is therefore reported as a duplicate, not as invalid.
            ValidateProperty(() =>
            {
                ErrorFlag = 4;
                return ClientContext.CardService.CheckCardNumber(CardNumber, SiteID);
            }, "CardNumber already exists");
            if (!IsValid) return;

            // long.TryParse fails on letters and on values above long.MaxValue. "12a4" or a
            // 20-digit number gives "Invalid number", while "00123" passes.
            ValidateProperty(() =>
            {
                ErrorFlag = 5;
                long cn;
                return !long.TryParse(CardNumber, out cn);
            }, "Invalid number");
        }

        // Implements validation for Item update.
        protected override void ValidateUpdate()
        {
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = 1;
                return string.IsNullOrEmpty(CardNumber);
            }, "Empty card number");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 2;
                return string.IsNullOrEmpty(FirstName);
            }, "Empty first name");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 3;
                return string.IsNullOrEmpty(LastName);
            }, "Empty last name");
            if (!IsValid) return;

            // The update passes when either the holder or its first card is dirty. Changing only
            // AccessLevel sets the card's flag, which is enough.
            ValidateProperty(() =>
            {
                ErrorFlag = 4;
                return _selectedItem != null && !(_selectedItem.IsDirty || _selectedItem.Cards[0].IsDirty);
            }, "No modification");
        }
    }
}
