/*
 * Lets the user create a new schedule or edit, download and delete the cached one, mapping each of
 * up to eight time zones onto one of eight period views (schPeriod1 to schPeriod8). The
 * constructor picks the mode from AppCache.Instance.CurrentSchedule and fills the views from the
 * model. On Download, UpdateVM copies the views back into the model before Commit. On Delete, only
 * the action changes before Commit. Commit validates through the view model, runs its asynchronous
 * commit, then handles the result on the main thread. Day flags travel as an eight-bit mask,
 * turned into booleans in SetPeriodDetails and back in SetTimeZoneDetails.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Xaml;
using NORLETO.Integra.Mobile.Common;
using System.Threading;
using System.Threading.Tasks;
using TimeZone = NORLETO.Integra.Mobile.Entities.TimeZone;

namespace NORLETO.Integra.Mobile.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScheduleEditPage : ContentPage
    {
        /// <summary>
        /// Shared by every handler; its ActionName decides whether Commit creates, updates or
        /// deletes, and which validation messages are shown.
        /// </summary>
        private ScheduleEditViewModel _vm;

        public ScheduleEditPage()
        {
            InitializeComponent();
            // The view model is bound to the site in AppCache at construction, so a site change
            // after the page opens is not seen here.
            _vm = new ScheduleEditViewModel(AppCache.Instance.SiteId);

            // A non-null cached schedule means edit mode; null means create mode.
            if (AppCache.Instance.CurrentSchedule != null)
            {
                _vm.ActionName = ActionNames.Update;
				_vm.Model = AppCache.Instance.CurrentSchedule;
                lblMode.Text = Strings.EditSchedule;

                txtDescription.Text = _vm.Model.Name;
                // The count is null-safe, so a null TimeZones list skips the loop. Entries past
                // index 7 match no case and are left out, so with 10 zones only the first 8 reach
                // a view.
                for (int i = 0; i < (_vm.Model.TimeZones?.Count ?? 0); i++)
                {
                    switch (i)
                    {
                        case 0:
                            SetPeriodDetails(ref schPeriod1, _vm.Model.TimeZones[i]);
							break;
                        case 1:
                            SetPeriodDetails(ref schPeriod2, _vm.Model.TimeZones[i]);
							break;
                        case 2:
                            SetPeriodDetails(ref schPeriod3, _vm.Model.TimeZones[i]);
							break;
                        case 3:
                            SetPeriodDetails(ref schPeriod4, _vm.Model.TimeZones[i]);
							break;
                        case 4:
                            SetPeriodDetails(ref schPeriod5, _vm.Model.TimeZones[i]);
							break;
                        case 5:
                            SetPeriodDetails(ref schPeriod6, _vm.Model.TimeZones[i]);
							break;
                        case 6:
                            SetPeriodDetails(ref schPeriod7, _vm.Model.TimeZones[i]);
							break;
                        case 7:
                            SetPeriodDetails(ref schPeriod8, _vm.Model.TimeZones[i]);
							break;
                    };
                }
                // With no periods, all eight period buttons are hidden, so an empty schedule shows
                // none.
                if (_vm.Model.TimeZones == null || _vm.Model.TimeZones.Count() <= 0)
                    btnPeriod1.IsVisible = btnPeriod2.IsVisible = btnPeriod3.IsVisible = btnPeriod4.IsVisible = btnPeriod5.IsVisible = btnPeriod6.IsVisible = btnPeriod7.IsVisible = btnPeriod8.IsVisible = false;
                // Delete is offered only in edit mode, since a new schedule has nothing on the
                // server to remove.
                btnDelete.IsVisible = true;
            }
            else
            {
                _vm.ActionName = ActionNames.Create;
				_vm.Model = new Schedule();

                // In create mode the period views are not filled from the model, so they keep
                // whatever their own constructor set.
                _vm.Model.InitTimeZones();
                lblMode.Text = Strings.CreateSchedule;
            }

			if (_vm.ActionName != ActionNames.Create && _vm.ActionName != ActionNames.Update)
				throw new InvalidOperationException("Invalid Schedule ActionName");
        }

        /// <summary>
        /// UpdateVM must run before Commit so the model holds the edited name and periods. A null
        /// description text makes Trim throw, and the catch turns that into the generic error
        /// alert.
        /// </summary>
        public void OnBtnDownload(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    UpdateVM();
                    Commit();
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        /// <summary>
        /// Delete skips UpdateVM and commits the model as it was loaded, so edits made on screen
        /// are not sent.
        /// </summary>
        public void OnBtnDelete(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.PingServer())
                {
                    _vm.ActionName = ActionNames.Delete;
                    Commit();
                }
                else
                {
                    DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
                }
            }
            catch (Exception)
            {
                DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
        }

        public void OnSwitchDownNow(object sender, EventArgs e)
        {
            // This flips the stored flag rather than reading the switch, so it stays in step only
            // if each toggle fires exactly one event.
            _vm.DownloadNow = !_vm.DownloadNow;
        }

        /// <summary>
        /// Each zone is replaced by a new one built from its view, and the old entry's fTGID and
        /// TZID are passed through so the server can still match it. Only as many zones as the
        /// model already has are written, up to eight.
        /// </summary>
        private void UpdateVM()
        {
            _vm.Model.Name = txtDescription.Text.Trim();

            for (int i = 0; i < (_vm.Model.TimeZones?.Count ?? 0); i++)
            {
                switch (i)
                {
                    case 0:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod1, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 1:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod2, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 2:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod3, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 3:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod4, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 4:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod5, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 5:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod6, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 6:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod7, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                    case 7:
                        _vm.Model.TimeZones[i] = SetTimeZoneDetails(schPeriod8, _vm.Model.TimeZones[i].fTGID, _vm.Model.TimeZones[i].TZID);
						break;
                };
            }
        }

        private void Commit()
        {
            activityIndicator.IsRunning = true;
            // IsValid and ErrorFlag are read after this call, so it must come first.
            _vm.ValidateCommit();

            if (_vm.IsValid)
            {
                // The commit token cancels after 500 ms. Whatever way the task ends, the
                // continuation runs; it pops the page only when the server took the change.
                var tokenSource = new CancellationTokenSource(500);
                // The continuation may run off the UI thread, so the indicator and alerts are
                // posted to the main thread.
                _vm.Commit(tokenSource.Token).ContinueWith(a =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        activityIndicator.IsRunning = false;
                        // Result is only read when the task ran to completion, so a faulted or
                        // cancelled commit shows the failure alert instead of throwing.
                        if (a.Status == TaskStatus.RanToCompletion && a.Result.Succeeded)
                            this.Navigation.PopAsync();
                        else
                            DisplayAlert(Strings.OperationFailed, "", "OK");
                    });
                });
            }
            else
            {
                activityIndicator.IsRunning = false;
                ShowValidationErrors(_vm.ActionName);
            }
        }

        /// <summary>
        /// Routes to the message set for the current action. ErrorFlag values with no case show
        /// nothing, and the indicator is already stopped.
        /// </summary>
        void ShowValidationErrors(ActionNames action)
        {
            switch (action)
            {
                case ActionNames.Create: { ShowCreateValidationErrors(); break; }
                case ActionNames.Update: { ShowUpdateValidationErrors(); break; }
                case ActionNames.Delete: { ShowDeleteValidationErrors(); break; }
            }
        }

        /// <summary>
        /// Flag 1 means the description is missing and flag 2 means it is already in use.
        /// </summary>
        void ShowUpdateValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1: { DisplayAlert(Strings.Required_description, "", "OK"); break; }
                case 2: { DisplayAlert(Strings.Error_DescriptionExists, "", "OK"); break; }
            }
        }

        /// <summary>
        /// Uses the same flag meanings as the update case.
        /// </summary>
        void ShowCreateValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1: { DisplayAlert(Strings.Required_description, "", "OK"); break; }
                case 2: { DisplayAlert(Strings.Error_DescriptionExists, "", "OK"); break; }
            }
        }

        /// <summary>
        /// Only flag 1, an invalid id, has a message for delete.
        /// </summary>
        void ShowDeleteValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1: { DisplayAlert(Strings.InvalidId, "", "OK"); break; }
            }
        }

        /// <summary>
        /// Each of the eight period buttons shows or hides its matching period view.
        /// </summary>
        public void OnBtnPeriod1(object sender, EventArgs e)
        {
                schPeriod1.IsVisible = !schPeriod1.IsVisible;
        }

        public void OnBtnPeriod2(object sender, EventArgs e)
        {
            schPeriod2.IsVisible = !schPeriod2.IsVisible;
        }

        public void OnBtnPeriod3(object sender, EventArgs e)
        {
            schPeriod3.IsVisible = !schPeriod3.IsVisible;
        }

        public void OnBtnPeriod4(object sender, EventArgs e)
        {
            schPeriod4.IsVisible = !schPeriod4.IsVisible;
        }

        public void OnBtnPeriod5(object sender, EventArgs e)
        {
            schPeriod5.IsVisible = !schPeriod5.IsVisible;
        }

        public void OnBtnPeriod6(object sender, EventArgs e)
        {
            schPeriod6.IsVisible = !schPeriod6.IsVisible;
        }

        public void OnBtnPeriod7(object sender, EventArgs e)
        {
            schPeriod7.IsVisible = !schPeriod7.IsVisible;
        }

        public void OnBtnPeriod8(object sender, EventArgs e)
        {
            schPeriod8.IsVisible = !schPeriod8.IsVisible;
        }

        /// <summary>
        /// Copies only the time of day from the stored DateTime values, and drops the date. Days is
        /// read as a bit mask, starting with bit 0 for Sunday and ending with bit 7 for Holiday.
        /// For example, 0x22 (binary 00100010) sets Monday and Friday.
        /// </summary>
        private void SetPeriodDetails(ref View.ScheduleTimeZoneView sch, TimeZone tz)
        {
            sch._Model.StartTime = new TimeSpan(tz.StartTime.Hour, tz.StartTime.Minute, tz.StartTime.Second);
            sch._Model.EndTime = new TimeSpan(tz.EndTime.Hour, tz.EndTime.Minute, tz.EndTime.Second);

            var bitmask = (int)tz.Days;
            // Each step tests the lowest bit and then shifts right, so the next day moves into bit
            // 0.
            sch._Model.Sunday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Monday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Tuesday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Wednesday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Thursday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Friday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Saturday = ((bitmask & 0x01) == 1) ? true : false;
            bitmask >>= 1;
            sch._Model.Holiday = ((bitmask & 0x01) == 1) ? true : false;
        }

        /// <summary>
        /// Builds a fresh TimeZone, the inverse of SetPeriodDetails. The times are pinned to
        /// 1970-01-01, so only the time of day matters. Monday and Friday give 0x02 | 0x20 = 0x22,
        /// the same value SetPeriodDetails reads back.
        /// </summary>
        private TimeZone SetTimeZoneDetails(View.ScheduleTimeZoneView sch, int fTGID, int TZID)
        {
            TimeZone tz = new TimeZone();
            tz.fTGID = fTGID;
            tz.TZID = TZID;
            tz.StartTime = new DateTime(1970, 1, 1, sch._Model.StartTime.Hours, sch._Model.StartTime.Minutes, sch._Model.StartTime.Seconds);
            tz.EndTime = new DateTime(1970, 1, 1, sch._Model.EndTime.Hours, sch._Model.EndTime.Minutes, sch._Model.EndTime.Seconds);
            int bitmask = 0;
            if (sch._Model.Sunday) bitmask |= 0x01;
            if (sch._Model.Monday) bitmask |= 0x02;
            if (sch._Model.Tuesday) bitmask |= 0x04;
            if (sch._Model.Wednesday) bitmask |= 0x08;
            if (sch._Model.Thursday) bitmask |= 0x10;
            if (sch._Model.Friday) bitmask |= 0x20;
            if (sch._Model.Saturday) bitmask |= 0x40;
            if (sch._Model.Holiday) bitmask |= 0x80;

            // The combined bits are cast straight to TimeZoneDay, whatever subset of days is set.
            tz.Days = (TimeZoneDay)bitmask;

            return tz;
        }
    }
}
