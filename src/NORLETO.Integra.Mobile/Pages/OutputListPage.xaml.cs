/*
 * Lists the outputs of the cached site, filters them by the search bar text and opens the detail
 * page for a tapped output. Each time the page appears it builds a new view model and adapter, so
 * the list shows current data after returning from the detail page. Search and selection then work
 * on that adapter.
 */
using System;
using System.Collections.Generic;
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
    public partial class OutputListPage : ContentPage
    {

        private OutputViewModel _vm;
        private OutputAdapter _adapter;


        public OutputListPage()
        {
            InitializeComponent ();

            Title = AppCache.Instance.SiteId + ": Outputs";
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();


            try
            {
                _vm = new OutputViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentUser);
                _adapter = new OutputAdapter(_vm.Outputs);
            }
            catch(Exception)
            {
                DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                // The empty adapter keeps listView and OnSearch working with no items when loading
                // fails.
                _adapter = new OutputAdapter(new List<Output>());
            }
            
            listView.ItemsSource = _adapter.ToList();
        }



        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if(e.SelectedItem is Output selectedItem)
            {
                // The detail page reads this cache entry in its constructor, so it must be set
                // before that page is created. A null selection fails the type test and is
                // ignored.
                AppCache.Instance.CurrentOutput = selectedItem;
                Navigation.PushAsync(new OutputDetailPage());
            }           
        }

        public void OnSearch(Object sender, EventArgs e)
        {
            _adapter.FilterItems(searchBar.Text);
            listView.ItemsSource = _adapter.ToList();
        }


    }
}
