/*
 * Shows one output's details and lets the user switch it on or off. The constructor builds a view
 * model for the cached site and user, takes the output chosen on the list page from the app cache,
 * and binds the labels, image and switch to it. Toggling the switch checks the server, refreshes
 * the status and starts an asynchronous switch request, whose continuation hands its UI updates
 * back to the main thread. When the server is unreachable, the request fails or an exception is
 * caught, the switch is reset to the model's IsOn value without raising the toggle event again.
 */
using System;

using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Xaml;

using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutputDetailPage : ContentPage
    {
        private OutputViewModel _vmOutput;

        public OutputDetailPage()
        {
            InitializeComponent();

            _vmOutput = new OutputViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentUser);
            // CurrentOutput must already be set when this page is created, because OutputListPage
            // stores it just before pushing this page.
            _vmOutput.SelectedItem = AppCache.Instance.CurrentOutput;

            BindData();
        }

        public void OnToggle(Object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    _vmOutput.RefreshStauts();
                    // When the refreshed status is -1, no switch request is sent and no message is
                    // shown.
                    if (_vmOutput.SelectedItem.Status != -1)
                    {
                        // Show progress circle
                        activityIndicator.IsRunning = true;

                        try
                        {
                            // Only exceptions thrown before the task starts reach the catch below;
                            // failures inside the task surface only through the continuation,
                            // which reports them and puts the switch back.
                            _vmOutput.SwitchStatus()
                                .ContinueWith(task =>
                                {
                                    // Sleep for a couple second so it doesn't happen too immediately
                                    // This provides the use a chance to see the activity indicator
                                    System.Threading.Thread.Sleep(2000);
                                    // The continuation runs off the UI thread, so the indicator
                                    // and alert changes are passed back to the main thread.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        activityIndicator.IsRunning = false;
                                        // IsFaulted is tested first, so Result, which would throw
                                        // on a faulted task, is read only after a successful run.
                                        // A false result and a fault both restore the switch.
                                        if (task.IsFaulted || !task.Result)
                                        {
                                            DisplayAlert(Strings.OperationFailed, "", "OK");
                                            UpdateToggle();
                                        }
                                    });
                                });
                        }
                        catch(AggregateException ex)
                        {
                            // Stop progress circle
                            activityIndicator.IsRunning = false;
                            
                            DisplayAlert(ex.Message, "", "OK");
                            UpdateToggle();
                        }
                    }
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                    UpdateToggle();
                }
            }
            catch (Exception)
            {
                // This catches failures from the ping or the status refresh, and anything else
                // thrown before the request starts.
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
                UpdateToggle();
            }
        }


        // Private Methods
        private void BindData()
        {
            lblName.BindingContext = _vmOutput;
            lblStatus.BindingContext = _vmOutput;
            UpdateToggle();
            outputImage.BindingContext = _vmOutput;
        }

        private void UpdateToggle()
        {
            // The handler is detached while IsToggled is set, so restoring the switch does not
            // fire OnToggle and send another switch request. It is reattached afterwards.
            btnSwitch.Toggled -= OnToggle;
            btnSwitch.IsToggled = _vmOutput.SelectedItem.IsOn;
            btnSwitch.Toggled += OnToggle;
        }


    }
}
