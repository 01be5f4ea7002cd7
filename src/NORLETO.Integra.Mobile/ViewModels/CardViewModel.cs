/*
 * Edits a single access card for create and update. Property setters write straight to the
 * selected Card and set its IsDirty flag. CardNumber and ExpiryDate only do this, and raise a
 * notification, when the value differs. Create and Update pass SelectedItem and SiteID to the card
 * service. Each validation method runs its checks in order, returns on the first failure and
 * records the failing check in ErrorFlag.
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
    public class CardViewModel : ViewModelBase
    {
        /// <summary>
        /// Setters index _observableProperties by these values, so this order must stay in step
        /// with the names the constructor adds.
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

        CardClient _cardService;
        Card _oSelectedItem;
        Card _selectedItem;

        public override string Tag
        {
            get { return "CardViewModel"; }
        }
        /// <summary>
        /// These two setters mark the card dirty even when the value is unchanged, and raise no
        /// change notification.
        /// </summary>
        public int AccessLevel { get => _selectedItem.AccessLevel; set { _selectedItem.AccessLevel = value; _selectedItem.IsDirty = true; } }
        public int Status { get => _selectedItem.Status; set { _selectedItem.Status = value; _selectedItem.IsDirty = true; } }
        /// <summary>
        /// Like CardNumber, this setter raises a notification and sets IsDirty only when the value
        /// really changes.
        /// </summary>
        public DateTime ExpiryDate { get => _selectedItem.ExpiryDate; set { if (_selectedItem.ExpiryDate != value) { _selectedItem.ExpiryDate = value; _selectedItem.IsDirty = true; OnPropertyChanged(_observableProperties[(int)ObserverblePropName.ExpiryDate]); } } }

        public string CardNumber { get => _selectedItem.CardNumber; set { if (!string.Equals(_selectedItem.CardNumber, value)) { _selectedItem.CardNumber = value; _selectedItem.IsDirty = true; OnPropertyChanged(_observableProperties[(int)ObserverblePropName.CardNumber]); } } }
        /// <summary>
        /// CardName has no equality check and raises no notification, so any assignment marks the
        /// card dirty.
        /// </summary>
        public string CardName { get => _selectedItem.CardName; set { _selectedItem.CardName = value; _selectedItem.IsDirty = true; } }

        // Defines access to Model entity.
        public CardClient CardService
        {
            get
            {
                if (_cardService == null)
                    _cardService = ClientContext.CardService;

                return _cardService;
            }
        }

        // Defines currently selected item from a list.
        public Card SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
            }
        }

        // Initializes view model.
        public CardViewModel(string siteId, Card selectedItem = null)
            : base(siteId)
        {
            // A missing card is replaced by a new Card, so SelectedItem is non-null after
            // construction.
            if (selectedItem == null)
            {
                _selectedItem = new Card();
                _oSelectedItem = _selectedItem.Clone();
            }
            else
            {
                _selectedItem = selectedItem;
                _oSelectedItem = selectedItem.Clone();
            }

            // The list starts with "None", so index 1 is "CardNumber" and index 6 is "ExpiryDate",
            // matching the enum.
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

        protected override Task<ActionResult> Create(CancellationToken ct)
        {
            return ClientContext.CardService.CreateCard(SelectedItem, SiteID, ct);
        }

        protected override Task<ActionResult> Update(CancellationToken ct)
        {
            return ClientContext.CardService.UpdateCardAction(SelectedItem, SiteID, ct);
        }
        // Implements validation for Item creation.
        protected override void ValidateCreation()
        {
            Errors.Clear();


            // A check that returns true means its rule is broken and its message is reported.
            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardNumber;
                return string.IsNullOrEmpty(CardNumber);
            }, "Empty card number");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardName;
                return string.IsNullOrEmpty(CardName);
            }, "Empty card name");
            if (!IsValid) return;

            // The existence lookup runs before the numeric check, so an existing non-numeric
            // number reports "CardNumber already exists".
            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardNumberUnique;
                return ClientContext.CardService.CheckCardNumber(CardNumber, SiteID);
            }, "CardNumber already exists");
            if (!IsValid) return;

            // "00123" parses and passes. "12a4" fails, and so does a 20-digit number, because it
            // is above long.MaxValue.
            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardNumberInvalid;
                long cn;
                return !long.TryParse(CardNumber, out cn);
            }, "Invalid number");
        }

        // Implements validation for Item update.
        protected override void ValidateUpdate()
        {
            // Update does not repeat the uniqueness lookup or the numeric check that creation
            // runs.
            Errors.Clear();

            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardNumber;
                return string.IsNullOrEmpty(CardNumber);
            }, "Empty card number");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = Flags.CardName;
                return string.IsNullOrEmpty(CardName);
            }, "Empty card name");
            if (!IsValid) return;

            ValidateProperty(() =>
            {
                ErrorFlag = 4;
                // Every setter marks the card dirty; ExpiryDate and CardNumber only on a real change.
                return _selectedItem != null && !_selectedItem.IsDirty;
            }, "No modification");
        }
    }
}
