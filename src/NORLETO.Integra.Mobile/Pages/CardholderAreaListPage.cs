/*
 * Shows a searchable list of cardholder-area entries, loaded by a query chosen from the type code
 * passed to the constructor. Each time the page appears it builds a view model for the cached
 * site, runs that query, wraps the results in an adapter and binds the adapter's items to the
 * list. If loading fails, it shows an alert and binds an empty list instead. Searching filters the
 * same adapter and rebinds the list.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardholderAreaListPage : ContentPage
    {
        private CardholderAreaViewModel _vm;
        private CardholderAreaAdapter _adapter;
        /// <summary>
        /// Picks the query in OnAppearing: 0 runs the area query, 1 the card query, 2 the
        /// cardholder query, and any other value uses the view model's Model.
        /// </summary>
        private int type = 0;
        /// <summary>
        /// Converted with Convert.ToInt32 for type 0 and with ToString for types 1 and 2.
        /// </summary>
        private Object passedID = null;
        public CardholderAreaListPage(int type, Object value, string title)
		{
			InitializeComponent();
            this.type = type;
            this.passedID = value;
            Title = title;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Rebuilt on every appearance, so the list reloads whenever the page is shown
                // again.
                _vm = new CardholderAreaViewModel(AppCache.Instance.SiteId, null);

                if (type == 0)
                    _adapter = new CardholderAreaAdapter(_vm.GetAllCardsInArea(Convert.ToInt32(passedID)).Result);
                else if (type == 1)
                    _adapter = new CardholderAreaAdapter(_vm.GetCardInArea(passedID.ToString()).Result);
                else if (type == 2)
                    _adapter = new CardholderAreaAdapter(_vm.GetCardholderInArea(passedID.ToString()).Result);
                else
                    _adapter = new CardholderAreaAdapter(_vm.Model);
            }
            catch(Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // An empty adapter lets the binding below and OnSearch still work after a failure.
                _adapter = new CardholderAreaAdapter(new System.Collections.Generic.List<CardholderArea>());
            }
            listView.ItemsSource = _adapter.ToList();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        public void OnSearch(object sender, EventArgs e)
        {
            // Depends on _adapter having been set by OnAppearing.
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
