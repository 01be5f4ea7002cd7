/*
 * Shows the schedules of the site held in AppCache. It reloads them through ScheduleListViewModel
 * each time the page appears and wraps them in ScheduleAdapter, which also filters by the search
 * bar text. The add button writes null to AppCache.Instance.CurrentSchedule, and a list selection
 * writes the chosen schedule, before ScheduleEditPage is pushed. The cache is therefore already
 * set while that page is constructed.
 */
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScheduleListPage : ContentPage
    {
        #region Members

        private ScheduleListViewModel _vm;
        /// <summary>
        /// Replaced on every OnAppearing, so a filter applied through OnSearch is dropped when the
        /// page reappears.
        /// </summary>
        private ScheduleAdapter _adapter;

        #endregion

        #region Constructor

        public ScheduleListPage()
        {
            InitializeComponent();

            // title
            Title = AppCache.Instance.SiteId + ": Schedules";

            // add button (plus)
            ToolbarItem btnAdd = new ToolbarItem()
            {
                Text = "",
                Icon = "add_button",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Command = new Command(() =>
                {
                    // clear current object
                    AppCache.Instance.CurrentSchedule = null;

                    // open edit page
                    Navigation.PushAsync(new ScheduleEditPage());
                })
            };
            ToolbarItems.Add(btnAdd);
        }

        #endregion

        #region Event Handlers

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // integra32 request
            try
            {
                // Built anew on each appearance, so the list is fetched again every time,
                // including after returning from the edit page.
                _vm = new ScheduleListViewModel(AppCache.Instance.SiteId);

                // refresh the list source
                _adapter = new ScheduleAdapter(_vm.Model);
            }
            catch (Exception)
            {
                // The alert is not awaited. The empty adapter keeps the list and the search
                // working when the request fails.
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                _adapter = new ScheduleAdapter(new List<Schedule>());
            }

            // ToList hands the view a separate list, so ItemsSource must be assigned again after
            // each filter.
            listView.ItemsSource = _adapter.ToList();
        }

        /// <summary>
        /// trigger on item selection
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The as cast yields null when the selection is cleared, and the null check then skips
            // navigation.
            var entity = e.SelectedItem as Schedule;
            if (entity != null)
            {
                // keey the current selected schedule
                AppCache.Instance.CurrentSchedule = entity;

                Navigation.PushAsync(new ScheduleEditPage());
            }
        }

        /// <summary>
        /// occurs when user push search button
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        public void OnSearch(object sender, EventArgs e)
        {
            // The adapter filters its own items; the result only reaches the view through the
            // reassignment below.
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }

        #endregion
    }
}
