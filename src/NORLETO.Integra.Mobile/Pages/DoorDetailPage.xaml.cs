/*
 * Shows one door taken from the app-wide cache and lets the user lock it, unlock it, grant access
 * or open its history. The constructor builds a DoorViewModel from the cached site, user and door.
 * It then binds the labels and image to that view model and hides each button the user has no
 * permission for. Each command handler pings the server first and starts the view-model call
 * without awaiting it. A continuation waits on a pool thread, then returns to the UI thread to
 * stop the activity indicator and, for lock and unlock, reload the door status.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORLETO.Integra.Mobile.ViewModels;
using NORLETO.Integra.Mobile.Core;

namespace NORLETO.Integra.Mobile.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoorDetailPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and shared by the bindings and the three command
        /// handlers, each of which reads its SelectedItem.
        /// </summary>
        DoorViewModel _vmDoor;

        public DoorDetailPage()
        {
            InitializeComponent();

            // If the cache lookup or view-model construction throws, the alert and the pop are
            // started without awaiting, and execution still continues to BindData and
            // CheckPermissions below.
            try
            {
                _vmDoor = new DoorViewModel(AppCache.Instance.SiteId,
                    AppCache.Instance.CurrentUser);
                _vmDoor.SelectedItem = AppCache.Instance.CurrentDoor;
            }
            catch (Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
                Navigation.PopAsync();
            }

            BindData();
            // Permissions come from the cached user at page creation and are not re-evaluated
            // while the page stays open.
            CheckPermissions();
        }

        #region Events
        #region Control Events
        public void OnBtnHistory(object sender, EventArgs e)
        {
            // No door is passed to the history page, and the push is not awaited, so the handler
            // returns before navigation completes.
            Navigation.PushAsync(new HistoryListByDoorPage());
        }

        public void OnBtnGrantAccess(object sender, EventArgs e)
        {
            try
            {
                // A failed ping shows the unreachable-host alert and sends nothing; a Status of -1
                // in the inner check skips the command with no alert and leaves the indicator
                // idle.
                if (Utilities.PingServer())
                {
                    //if panel online, attempt to grant access
                    if (_vmDoor.SelectedItem.Status != -1)
                    {
                        //update status
                        activityIndicator.IsRunning = true;
                        try
                        {
                            // GrantAccess is not awaited, so a fault from it never reaches the
                            // catch below; this continuation runs whether the task succeeded or
                            // failed and tells the user when the grant was not taken, and the
                            // alert below only sees exceptions thrown while starting the call.
                            _vmDoor.GrantAccess().ContinueWith(t =>
                            {                                
                                // The half-second pause runs on a thread-pool thread, so it delays
                                // only the alert, not the UI.
                                Thread.Sleep(500); //500ms delay
                                //return to main(UI) thread
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                {
                                    activityIndicator.IsRunning = false;
                                    // IsFaulted is tested first so Result is read only for a task
                                    // that did not fault; a false result is reported as a failure
                                    // as well.
                                    if (t.IsFaulted || !t.Result)
                                        DisplayAlert(Strings.OperationFailed, "", "OK");
                                });
                            });
                        }
                        catch (AggregateException ex)
                        {
                            // Reached only if calling GrantAccess throws an AggregateException
                            // synchronously; any other exception falls to the outer catch and
                            // shows the generic retry message.
                            activityIndicator.IsRunning = false;
                            DisplayAlert(ex.Message, "", "OK");
                        }
                    }
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (System.Exception) { DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK"); }
        }

        public void OnBtnLock(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    //if panel online, attempt to lock the door
                    if (_vmDoor.SelectedItem.Status != -1)
                    {
                        //update status
                        activityIndicator.IsRunning = true;
                        try
                        {
                            // Lock is not awaited, so a failed lock surfaces here only as a
                            // faulted task or a false result; the continuation still refreshes the
                            // status, which is how the user sees the result.
                            _vmDoor.Lock().ContinueWith(_ =>
                            {
                                // The two-second wait on a pool thread delays the status reload
                                // after the lock call ends; the continuation ignores whether the
                                // task succeeded.
                                Thread.Sleep(2000); //2sec delay
                                //return to main(UI) thread
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                {
                                    // The refresh and the indicator change run inside
                                    // BeginInvokeOnMainThread because the bound labels and image
                                    // are updated from here.
                                    _vmDoor.RefreshDoorStatus();
                                    activityIndicator.IsRunning = false;
                                });
                            });
                        }
                        catch (AggregateException ex)
                        {
                            // Handles a synchronous AggregateException the same way the
                            // continuation ends: it reloads the status and stops the indicator,
                            // then shows the exception message.
                            _vmDoor.RefreshDoorStatus();
                            activityIndicator.IsRunning = false;
                            DisplayAlert(ex.Message, "", "OK");
                        }
                    }

                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (System.Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        public void OnBtnUnlock(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    //if panel online, attempt to unlock the door
                    if (_vmDoor.SelectedItem.Status != -1)
                    {
                        //update status
                        activityIndicator.IsRunning = true;
                        try
                        {
                            // Follows the same pattern as lock: the outcome of Unlock is
                            // discarded, no failure alert is shown, and the user sees the result
                            // only in the status refreshed after two seconds.
                            _vmDoor.Unlock().ContinueWith(_ =>
                            {
                                Thread.Sleep(2000); //2sec delay
                                //return to main(UI) thread
                                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                {
                                    _vmDoor.RefreshDoorStatus();
                                    activityIndicator.IsRunning = false;
                                });
                            });
                        }
                        catch (AggregateException ex)
                        {
                            _vmDoor.RefreshDoorStatus();
                            activityIndicator.IsRunning = false;
                            DisplayAlert(ex.Message, "", "OK");
                        }
                    }

                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (System.Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }
        #endregion
        #endregion

        #region Local Methods
        /// <summary>
        /// Set up the initial binding context for the controls
        /// </summary>
        private void BindData()
        {
            // Each control gets its own binding context instead of the page's, so only these three
            // controls bind to the view model.
            lblName.BindingContext = _vmDoor;
            lblStatus.BindingContext = _vmDoor;
            doorImage.BindingContext = _vmDoor;
        }

        private void CheckPermissions()
        {
            try
            {
                // A button is hidden whenever its check returns false; lock, unlock and grant use
                // panel-command permissions, while history uses a monitor permission.
                btnLock.IsVisible = AppCache.Instance.CurrentUser.HasPanelCommandPermission(Common.PanelCommand.LockDoor);
                btnUnlock.IsVisible = AppCache.Instance.CurrentUser.HasPanelCommandPermission(Common.PanelCommand.UnlockDoor);
                btnGrantAccess.IsVisible = AppCache.Instance.CurrentUser.HasPanelCommandPermission(Common.PanelCommand.GrantAccess);
                btnHistory.IsVisible = AppCache.Instance.CurrentUser.HasMonitorPermission(Common.MonitorCommand.HistoryRpt);
            }
            catch (Exception)
            {
                // Any failure while reading permissions shows an alert and leaves the page, and
                // neither call is awaited.
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
                Navigation.PopAsync();
            }
        }
        #endregion
    }
}
