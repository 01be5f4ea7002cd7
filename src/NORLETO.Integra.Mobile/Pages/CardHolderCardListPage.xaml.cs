/*
 * Lists the current card holder's cards, builds a CardAdapter from the supplied cards each time
 * the page appears, filters it from the search bar and opens a detail page for a tapped card;
 * OnSearch uses the adapter that OnAppearing creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;

namespace NORLETO.Integra.Mobile.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardHolderCardListPage : ContentPage
    {
        private CardAdapter _adapter;
        private IEnumerable<Card> _cards;

        public CardHolderCardListPage(IEnumerable<Card> data)
        {
            InitializeComponent();

            Title = AppCache.Instance.SiteId + ": " + AppCache.Instance.CurrentCardHolder.Name + " Cards";

            _cards = data;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                _adapter = new CardAdapter(_cards);
            }
            catch (Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // If the adapter can't be built, an empty one keeps the ItemsSource assignment
                // below working.
                _adapter = new CardAdapter(new List<Card>());
            }

            listView.ItemsSource = _adapter.ToList();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is Card card)
            {
                AppCache.Instance.CurrentCard = card;

                // Clearing the selection re-raises this handler with a null item, which the Card
                // check skips, and lets the same card be tapped again.
                listView.SelectedItem = null;

                Navigation.PushAsync(new CardHolderCardDetailPage());
            }
        }

        public void OnSearch(object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);

            // Rebinds the list to the adapter's contents after filtering.
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
