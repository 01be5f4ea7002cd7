/*
 * Lets the user search card holders by card number, first name or last name and open one for
 * editing. The constructor titles the page with the cached site id and adds a toolbar item that
 * clears the cached current holder and opens the edit page empty. Each time the page appears, the
 * search-type picker is refilled and reset to its first entry. OnSearch checks that the server
 * answers, queries the service picked by the picker index and binds the returned strings through
 * an adapter. OnItemSelected takes the card number before the first colon of the tapped item,
 * caches that holder with its cards in AppCache and opens the edit page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Services;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using static NORLETO.Integra.Mobile.Services.ClientContext;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardListPage : ContentPage
    {
        /// <summary>
        /// Strings returned by the last search; replaced with a new adapter on every search that
        /// reaches the switch.
        /// </summary>
        private List<string> _currentList;

        private CardHolderAdapter _adapter;

        public CardListPage()
        {
            InitializeComponent();
            this.Title = AppCache.Instance.SiteId + ": Card Holders";

            var addButton = new ToolbarItem
            {
                Text = "",
                Icon = "add_button",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Command = new Command(() =>
                {
                    // The cached holder is set to null, and the results and search text are
                    // cleared, so returning from the edit page shows an empty search.
                    AppCache.Instance.CurrentCardHolder = null;
                    listView.ItemsSource = null;
                    searchBar.Text =  "";
                    Navigation.PushAsync(new CardHolderEditPage());
                })
            };
            ToolbarItems.Add(addButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            dropSearchType.ItemsSource = new List<string>
            {
                Strings.SearchCardNubmer,
                Strings.SearchFirstName,
                Strings.SearchLastName,
            }.ToList();

            // Resets to card-number search on every appearance, so a type chosen before opening
            // the edit page is not kept on return.
            dropSearchType.SelectedIndex = 0;
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    if (e.SelectedItem is MyDataType selection)
                    {
                        var cardnum = selection.myData.Trim();
                        // Only items with a colon are handled; for "1234 : Smith" the number
                        // becomes "1234". Items without a colon do nothing.
                        if (!string.IsNullOrEmpty(cardnum) && cardnum.Contains(':'))
                        {
                            cardnum = cardnum.Split(':')[0].Trim();
                            var list = CardHolderService.GetCardHoldersByNumber(cardnum, AppCache.Instance.SiteId);
                            if (list != null && list.Count() > 0)
                            {
                                // When several holders match the number, only the first is used.
                                AppCache.Instance.CurrentCardHolder = list.ToArray()[0];
                                // The holder's cards are fetched by its CardID and stored on the
                                // cached holder before navigation.
                                AppCache.Instance.CurrentCardHolder.Cards = CardService.GetCards(AppCache.Instance.CurrentCardHolder.CardID, AppCache.Instance.SiteId).ToList();
                                listView.ItemsSource = null;
                                searchBar.Text =  "";
                                Navigation.PushAsync(new CardHolderEditPage());
                            }
                        }
                    }
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");                }
            }
            catch (Exception)
            {
                // Any exception from the ping, the service calls or navigation is caught here and
                // shown as a generic retry alert.
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }



        public void OnSearch(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    var theSearchString = searchBar.Text ?? string.Empty;

                    // Empty text clears the results. Whitespace-only text trims to empty, so it
                    // skips the search but leaves the current results shown.
                    if (string.IsNullOrEmpty(theSearchString))
                        listView.ItemsSource = null;
                    else
                        theSearchString = theSearchString.Trim();

                    if (theSearchString.Length > 0)
                    {
                        // Only the text after the first colon is searched, so "1234:Smith"
                        // searches "Smith".
                        theSearchString = theSearchString.Contains(':') ? theSearchString.Substring(theSearchString.IndexOf(':') + 1) : theSearchString;

                        // Indices follow the picker order set in OnAppearing; any other index,
                        // such as -1, leaves the results unchanged.
                        switch (dropSearchType.SelectedIndex)
                        {
                            case 0:
                                _currentList = CardService.GetCardNumbers(theSearchString, AppCache.Instance.SiteId).ToList();
                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;
                            case 1:
                                _currentList = CardHolderService.GetCardHolders(theSearchString, CardFilterType.FirstName, AppCache.Instance.SiteId).ToList();
                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;
                            case 2:
                                _currentList = CardHolderService.GetCardHolders(theSearchString, CardFilterType.LastName, AppCache.Instance.SiteId).ToList();
                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;
                        }
                    }
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch(Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain , "", "OK");
            }
        }
    }
}
