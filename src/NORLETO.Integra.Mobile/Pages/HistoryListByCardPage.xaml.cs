/*
 * Lists access events for one card. The card number passed in sets the page title. Each time the
 * page appears, a history view model is built for the cached site with a per-card filter made from
 * cached settings, wrapped in an adapter and bound to the list. Searching passes the text to the
 * adapter and binds the list again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.ViewModels;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Services;

namespace NORLETO.Integra.Mobile.Pages
{
    public partial class HistoryListByCardPage : ContentPage
    {
        string cardnumber;
        HistoryViewModel _vm;
        HistoryListByCardAdapter _adapter;

        public HistoryListByCardPage(string cardnumber)
        {
            InitializeComponent();
            this.cardnumber = cardnumber;
            Title = cardnumber + ": Card History";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                _vm = new HistoryViewModel(AppCache.Instance.SiteId);
                _vm.Filter = new HistoryFilter()
                {
                    LogGroups = AppCache.Instance.CardLogGroups,
                    BackwardDays = AppCache.Instance.BackwardDays,
                    MaxLimit = AppCache.Instance.MaxRecords,
                    Locale = App.GetLocale().ToLower(),
                    SearchPerCard = true
                };

                int cardId;
                // The card id is set only when the number parses as an int, so a value such as
                // "12A" leaves CardId unassigned by this code.
                if (int.TryParse(cardnumber, out cardId))
                {
                    _vm.Filter.CardId = cardId;
                }

                _adapter = new HistoryListByCardAdapter(_vm.Events);

            }
            catch (Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // Any exception from building the view model or its filter falls back to an empty
                // event list, so the list binding below still runs and searches have an adapter.
                _adapter = new HistoryListByCardAdapter(new List<AccessEvent>());
            }


            listView.ItemsSource = _adapter.ToList();
        }

        public void OnSearch(object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
