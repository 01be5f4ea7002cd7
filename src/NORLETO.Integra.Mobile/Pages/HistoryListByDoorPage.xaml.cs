/*
 * Lists access events for the door stored in AppCache, reloading them each time the page appears
 * and narrowing them by the search bar text. OnAppearing builds a per-door HistoryFilter on a new
 * HistoryViewModel, wraps its Events in a HistoryListByDoorAdapter and binds the adapter's items
 * to listView. OnSearch reuses that adapter, so it relies on OnAppearing having run first.
 */
using System;
using System.Linq;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryListByDoorPage : ContentPage
    {
        private HistoryViewModel _vm;
        private HistoryListByDoorAdapter _adapter;

        public HistoryListByDoorPage()
        {
            InitializeComponent();
            // The title is set once here, while the filter is rebuilt from CurrentDoor on every
            // appearance.
            Title = AppCache.Instance.CurrentDoor.Name + ": Door History";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                _vm = new HistoryViewModel(AppCache.Instance.SiteId);
                Door door = AppCache.Instance.CurrentDoor;
                _vm.Filter = new HistoryFilter()
                {
                    PanelId = door.PanelID,
                    DeviceId = door.Id,
                    LogGroups = AppCache.Instance.AccessPointLogGroups,
                    BackwardDays = AppCache.Instance.BackwardDays,
                    MaxLimit = AppCache.Instance.MaxRecords,
                    Locale = App.GetLocale().ToLower(),
                    SearchPerDoor = true
                };

                _adapter = new HistoryListByDoorAdapter(_vm.Events);
            }
            catch (Exception)
            {
                // Any exception while loading shows this alert and falls back to an empty adapter,
                // so OnSearch still has one to use.
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                _adapter = new HistoryListByDoorAdapter(new System.Collections.Generic.List<AccessEvent>());
            }

            listView.ItemsSource = _adapter.ToList();
        }

       public void OnSearch(object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);
            // ItemsSource is assigned a new list so the view shows the filtered items.
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
