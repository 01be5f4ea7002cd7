/*
 * Lists the areas of the cached site and lets the user drill into one. Each appearance rebuilds
 * the view model and adapter, with an empty list and an alert if loading throws. Selecting an area
 * caches it and opens its cardholder list, the search bar filters through the adapter, and the
 * toolbar item opens the card list page.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using NORLETO.Integra.Mobile.Adapters;

using System.Linq;
using Newtonsoft.Json;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaListPage : ContentPage
    {
        AreaViewModel _vm;
        AreaAdapter _adapter;

	public AreaListPage ()
	{
	    InitializeComponent();
	    
	    Title = "Areas";

	    ToolbarItem item = new ToolbarItem("", "search_32", 
	        ()=>{
		    // Clearing the list and search text is safe here because OnAppearing rebuilds both
		    // when the page returns.
		    listView.ItemsSource = null;
		    searchBar.Text = "";
		    Navigation.PushAsync(new AreaCardListPage());
                },
		ToolbarItemOrder.Primary, 1);
	    this.ToolbarItems.Add(item);
	}

	protected override void OnAppearing()
	{
	    base.OnAppearing();
	    try
	    {
		 _vm      = new AreaViewModel(AppCache.Instance.SiteId, null);
		 _adapter = new AreaAdapter(_vm.Model);
	    } 
	    catch (Exception) {
		    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
		    // The empty adapter keeps the assignment below and OnSearch from hitting a null
		    // adapter.
		    _adapter = new AreaAdapter(new List<Area>());
	    }
	    
	    // ToList gives a snapshot, so the list must be reassigned after each filter.
	    listView.ItemsSource = _adapter.ToList();
	}

        public void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as Area;
            if (item != null) {
		// The area is cached before navigating, so the next page can read it.
		AppCache.Instance.CurrentArea = item;
		Navigation.PushAsync(new CardholderAreaListPage(0, item.AreaID, "Area: " + item.AreaName));
            }
	}
	 
        public void OnSearch(object sender, EventArgs e)
        {
	    _adapter.FilterItems(searchBar.Text);  
	    listView.ItemsSource = _adapter.ToList();       
	}
    }
}
