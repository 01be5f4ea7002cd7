/*
 * Shows the input held in AppCache.Instance.CurrentInput and lets the user arm or disarm it with a
 * switch. The constructor builds an InputViewModel for the cached site and user, binds the name,
 * status and image to it, and sets the switch from the input's IsArmed. OnToggle checks the server
 * is reachable, refreshes the status and asks the view model to switch the arm state. On an
 * unreachable host, a rejected command or an exception, an alert is shown and UpdateToggle puts
 * the switch back to the model's IsArmed.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.ViewModels;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InputDetailPage : ContentPage
    {
        InputViewModel _vmInput;

        public InputDetailPage()
        {
            InitializeComponent();

            _vmInput = new InputViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentUser);
            // Must be set before BindData, because UpdateToggle reads SelectedItem.IsArmed.
            _vmInput.SelectedItem = AppCache.Instance.CurrentInput;
            BindData();
        }



        public void OnToggle(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    _vmInput.RefreshStatus();

                    if (_vmInput.SelectedItem.Status != -1)
                    {
                        activityIndicator.IsRunning = true;
                        try
                        {
                            // The continuation runs off the UI thread, so the indicator is stopped
                            // through BeginInvokeOnMainThread, about two seconds after the switch
                            // task ends; a command the panel did not take is reported and the
                            // switch put back.
                            _vmInput.SwitchArmStatus().ContinueWith((task) =>
                            {
                                Thread.Sleep(2000);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    activityIndicator.IsRunning = false;
                                    // IsFaulted is tested first, so task.Result, which would throw
                                    // on a faulted task, is only read after a normal finish.
                                    if (task.IsFaulted || !task.Result)
                                    {
                                        DisplayAlert(Strings.OperationFailed, "", "OK");
                                        UpdateToggle();
                                    }
                                });
                            });
                        }
                        catch (AggregateException ex)
                        {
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
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
                UpdateToggle();
            }
        }


        private void BindData()
        {
            lblName.BindingContext = _vmInput;
            lblStatus.BindingContext = _vmInput;
            UpdateToggle();
            outputImage.BindingContext = _vmInput;
        }

        private void UpdateToggle()
        {
            // The handler is detached while IsToggled is set in code, since setting it raises
            // Toggled and would otherwise call OnToggle and send a new command.
            btnSwitch.Toggled -= OnToggle;
            btnSwitch.IsToggled = _vmInput.SelectedItem.IsArmed;
            btnSwitch.Toggled += OnToggle;
        }
    }
}
