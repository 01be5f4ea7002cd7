/*
 * Lets the user search for cards or cardholders by card number, first name or last name, and open
 * a location page for a chosen result. OnAppearing fills the search-type picker and resets it to
 * card number. OnSearch checks the server, runs the query that matches the picker's index, and
 * binds the returned strings to the list through a CardHolderAdapter. OnItemSelected takes the
 * text before the first colon in the selected row and pushes a CardholderAreaListPage for it. Both
 * handlers show an alert when the ping fails or any exception is thrown.
 */
using Newtonsoft.Json;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaCardListPage : ContentPage
    {
        /// <summary>
        /// Strings returned by the most recent search; each new search replaces both this list and
        /// the adapter built from it.
        /// </summary>
        private List<string> _currentList;
        CardHolderAdapter _adapter;

        public AreaCardListPage()
        {
            InitializeComponent();
            this.Title = "Person Search";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The order of these entries is relied on by index elsewhere: 0 is card number and 1
            // and 2 are name searches, matching the switch in OnSearch and the index test in
            // OnItemSelected.
            dropSearchType.ItemsSource = new List<string>() { Core.Strings.SearchCardNubmer, Core.Strings.SearchFirstName, Core.Strings.SearchLastName };
            dropSearchType.SelectedIndex = 0;
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (Core.Utilities.PingServer())
                {
                    var item = e.SelectedItem;
                    if (item is MyDataType)
                    {
                        // Rows that are not MyDataType, and rows with no colon, are ignored
                        // without any message.
                        var myStr = ((MyDataType)item).myData.Trim();
                        if (!string.IsNullOrEmpty(myStr) && myStr.Contains(":"))
                        {
                            // Only the text before the first colon is kept, so a row reading
                            // "1234: rest" gives "1234".
                            myStr = myStr.Split(':')[0].Trim();

                            // In name mode that prefix is still looked up as a card number to find
                            // the cardholder; only the first match is used, and nothing happens
                            // when there is none.
                            if (dropSearchType.SelectedIndex > 0) // First name or last name search, find the cardholder
                            {
                                var result = Services.ClientContext.CardHolderService.GetCardHoldersByNumber(myStr, Core.AppCache.Instance.SiteId);

                                if (result != null && result.Count() > 0)
                                {
                                    CardHolder firstCardHolder = result.ToArray()[0];
                                    // The results and search text are cleared before navigating,
                                    // so the list is empty when the user comes back.
                                    listView.ItemsSource = null;
                                    searchBar.Text = "";

                                    // Mode 2 passes the cardholder's CardID, while the card-number
                                    // branch below passes mode 1 with the row's own text.
                                    Navigation.PushAsync(new CardholderAreaListPage(2, firstCardHolder.CardID.ToString(), firstCardHolder.Firstname + " " + firstCardHolder.Surname + " Location"));
                                }
                            }
                            else // Card number selected, go here instead.
                            {
                                listView.ItemsSource = null;
                                searchBar.Text = "";

                                Navigation.PushAsync(new CardholderAreaListPage(1, myStr, "Card " + myStr + " Location"));
                            }
                        }
                    }
                }
                else
                {
                    DisplayAlert(Core.Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (Exception)
            {
                DisplayAlert(Core.Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        public void OnSearch(object sender, EventArgs e)
        {
            try
            {
                if (Core.Utilities.PingServer())
                {
                    // Null text is treated as empty, which clears the list; any other text is
                    // trimmed.
                    var searchTxt = searchBar.Text ?? string.Empty;
                    if (string.IsNullOrEmpty(searchTxt))
                    {
                        listView.ItemsSource = null;
                    }
                    else
                        searchTxt = searchTxt.Trim();

                    if (searchTxt.Length > 0)
                    {
                        // Only the text after the first colon is searched, e.g. "Card:1234"
                        // becomes "1234"; it is not trimmed again, so "Card: 1234" becomes "
                        // 1234".
                        searchTxt = searchTxt.Contains(":") ? searchTxt.Substring(searchTxt.IndexOf(':') + 1) : searchTxt;

                        // An index outside 0 to 2 leaves the current list unchanged.
                        switch (dropSearchType.SelectedIndex)
                        {
                            case 0:
                                _currentList = Services.ClientContext.CardService.GetCardNumbers(searchTxt, Core.AppCache.Instance.SiteId).ToList();

                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;

                            case 1:
                                _currentList = Services.ClientContext.CardHolderService.GetCardHolders(searchTxt, Common.CardFilterType.FirstName, Core.AppCache.Instance.SiteId).ToList();

                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;

                            case 2:
                                _currentList = Services.ClientContext.CardHolderService.GetCardHolders(searchTxt, Common.CardFilterType.LastName, Core.AppCache.Instance.SiteId).ToList();

                                _adapter = new CardHolderAdapter(_currentList);
                                listView.ItemsSource = _adapter;
                                break;
                        }
                    }
                }
                else
                {
                    DisplayAlert(Core.Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (Exception)
            {
                // Any exception from the ping, the services or the adapter ends up here, and the
                // earlier list stays bound.
                DisplayAlert(Core.Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }
    }
}
