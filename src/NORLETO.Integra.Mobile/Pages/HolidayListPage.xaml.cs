/*
 * Lists the current site's holidays and opens HolidayEditPage, passing the choice through
 * AppCache.Instance.CurrentHoliday: null from the toolbar add button, or the tapped holiday.
 * OnAppearing builds a fresh view model and adapter each time the page shows, so the list is
 * reloaded on return from editing. If loading throws, an alert is shown and an empty adapter is
 * used so the list and search still work.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HolidayListPage : ContentPage
    {
        HolidayViewModel _vm;
        HolidayAdapter _adapter;

        public HolidayListPage()
        {
            InitializeComponent();
            Title = AppCache.Instance.SiteId + ": Holidays";
            var addButton = new ToolbarItem("", "add_button", () =>
            {
                // Cleared before the push, whereas OnItemSelected sets it to the tapped holiday.
                AppCache.Instance.CurrentHoliday = null;
                Navigation.PushAsync(new HolidayEditPage());
            }, ToolbarItemOrder.Primary, 1);
            ToolbarItems.Add(addButton);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                _vm = new HolidayViewModel(AppCache.Instance.SiteId, null);
                _adapter = new HolidayAdapter(_vm.Model);
            }
            catch (Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // Keeps _adapter non-null so the ToList call below and later OnSearch calls do not
                // fail.
                _adapter = new HolidayAdapter(new System.Collections.Generic.List<Holiday>());
            }
            listView.ItemsSource = _adapter.ToList();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The pattern match skips a null selection, so deselecting an item opens nothing.
            if (e.SelectedItem is Holiday item)
            {
                AppCache.Instance.CurrentHoliday = item;
                Navigation.PushAsync(new HolidayEditPage());
            }
        }

        public void OnSearch(object sender, EventArgs e)
        {
            // Filtering changes the adapter, so ToList is read again and reassigned for the list
            // to show the result.
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
