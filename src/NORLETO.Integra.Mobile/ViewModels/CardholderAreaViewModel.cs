/*
 * Lists which cards or card holders are in the areas of a site. There are three queries: one for a
 * whole area, one for a single card number and one for a single card holder. Each replaces the
 * shared _chareas cache with its result, so Model shows whichever query finished last. When the
 * cache is empty, reading Model waits on GetAllCardsInArea with area 0. SelectedItem comes from
 * the constructor, and NewItem is created on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Services;
using NORLETO.Integra.Mobile.Common;

namespace NORLETO.Integra.Mobile.ViewModels
{
    public class CardholderAreaViewModel : ViewModelBase
    {
        private IEnumerable<Entities.CardholderArea> _chareas;

        CardholderAreaClient _service;
        private CardholderArea _newItem;

        public override string Tag
        {
            get { return "CardholderAreaViewModel"; }
        }

        public CardholderAreaClient Service
        {
            get
            {
                if (_service == null)
                    _service = ClientContext.CardholderAreaService;

                return _service;
            }
        }

        public IEnumerable<CardholderArea> Model
        {
            get
            {
                // An empty result leaves the cache empty, so every later read of Model fetches
                // again.
                if (_chareas == null || _chareas.Count() < 1)
                    _chareas = GetAllCardsInArea().Result;

                return _chareas;
            }
            set
            {
                _chareas = value;
            }
        }

        public CardholderArea SelectedItem { get; set; }
        public CardholderArea NewItem
        {
            get
            {
                if (_newItem == null)
                    _newItem = new CardholderArea();

                return _newItem;
            }
            set { _newItem = value; }
        }


        public CardholderAreaViewModel(string siteId, CardholderArea area = null)
            : base(siteId)
        {

            if (area != null)
                SelectedItem = area;

        }

        /// <summary>
        /// The continuation stores the result before returning it, so the cache and the task result
        /// are the same sequence. The other two queries work the same way.
        /// </summary>
        public Task<IEnumerable<CardholderArea>> GetAllCardsInArea(int area = 0)
        {
            return Service.GetAllCardsInArea(SiteID, area).ContinueWith<IEnumerable<CardholderArea>>(data =>
            {
                // If the fetch fails, data.Result throws inside the continuation, so the task
                // faults and the cache keeps its previous value.
                _chareas = data.Result;
                return _chareas;
            });
        }

        public Task<IEnumerable<CardholderArea>> GetCardInArea(string cardnumber)
        {
            return Service.GetCardInArea(SiteID, cardnumber).ContinueWith<IEnumerable<CardholderArea>>(data =>
            {
                _chareas = data.Result;
                return _chareas;
            });
        }

        public Task<IEnumerable<CardholderArea>> GetCardholderInArea(string cardholderid)
        {
            return Service.GetCardholderInArea(SiteID, cardholderid).ContinueWith<IEnumerable<CardholderArea>>(data =>
            {
                _chareas = data.Result;
                return _chareas;
            });
        }

        protected override void ValidateCreation()
        {

        }

        protected override void ValidateUpdate()
        {

        }

        protected override void ValidateDeletion()
        {

        }
    }
}
