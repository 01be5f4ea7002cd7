/*
 * Lists the current site's inputs, rebuilding the view model and adapter every time the page
 * appears, filtering through the search bar and opening InputDetailPage for a tapped item. The
 * tapped input is handed over through AppCache.Instance.CurrentInput before the push. A failed
 * load shows an alert and falls back to an empty adapter.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using NORLETO.Integra.Mobile.Adapters;
using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputListPage : ContentPage
    {
        private InputViewModel _vm;
        private InputAdapter _adapter;

        public InputListPage()
        {
            InitializeComponent();
            this.Title = AppCache.Instance.SiteId + ": Inputs";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                _vm = new InputViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentUser);
                _adapter = new InputAdapter(_vm.Inputs);
            }
            catch (Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // Keeps _adapter non-null after a failure, so the assignment below and OnSearch
                // still run.
                _adapter = new InputAdapter(new List<Input>());
            }

            // ItemsSource is reassigned rather than bound, so OnSearch must set it again after
            // filtering.
            listView.ItemsSource = _adapter.ToList();
        }

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            Input input = e.SelectedItem as Input;

            if (input != null)
            {
                AppCache.Instance.CurrentInput = input;
                Navigation.PushAsync(new InputDetailPage());
            }
        }

        public void OnSearch(object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }
    }
}
