/*
 * Shows the doors of the cached site in a list. Each time the page appears it builds a view model
 * and adapter for that site and binds the list to the adapter's items. Choosing a door stores it
 * in the app cache and opens the detail page.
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
    public partial class DoorListPage : ContentPage
    {
        DoorViewModel _vm;
        DoorAdapter _adapter;

        public DoorListPage()
        {
            InitializeComponent();
            Title = AppCache.Instance.SiteId + ": Doors";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Rebuilt on every appearance, so coming back from the detail page reloads the
                // doors.
                _vm = new DoorViewModel(AppCache.Instance.SiteId);
                _adapter = new DoorAdapter(_vm.Doors);
            }
            catch (Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // On any failure an empty adapter is used, so the binding below and later searches
                // still have one to work with.
                _adapter = new DoorAdapter(new List<Door>());
            }


            listView.ItemsSource = _adapter.ToList();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var door = e.SelectedItem as Door;
            if (door != null)
            {
                // cache this selected door 
                AppCache.Instance.CurrentDoor = door;

                Navigation.PushAsync(new DoorDetailPage());
            }
        }

        public void OnSearch(object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
