/*
 * Runs a page that creates, edits or deletes one holiday. The constructor picks Update when
 * AppCache.Instance.CurrentHoliday is set, filling the form from it and showing the delete button;
 * otherwise it picks Create with a new entity. The save handler copies the form into the model
 * through UpdateVM and then calls Commit. The delete handler switches the action to Delete and
 * commits the model as loaded. Both handlers stop first if the server ping fails. Commit
 * validates, sends the change and either pops the page or reports an error chosen by action and
 * ErrorFlag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.ViewModels;

namespace NORLETO.Integra.Mobile.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HolidayEditPage : ContentPage
    {

		/// <summary>
		/// Holds the action and the model that every handler reads and changes, so an action set in
		/// one handler carries into Commit.
		/// </summary>
		private HolidayEditViewModel _vm;

		public HolidayEditPage()
		{
			InitializeComponent();
			_vm = new HolidayEditViewModel(AppCache.Instance.SiteId, null);

			if (AppCache.Instance.CurrentHoliday != null)
			{
				_vm.ActionName = ActionNames.Update;
				_vm.Model = AppCache.Instance.CurrentHoliday;
				lblMode.Text = Strings.EditHoliday;
				txtDescription.Text = _vm.Model.HolidayName;
				datePickerStart.Date = _vm.Model.HolidayTime;
				// Only the clock part of the stored value goes to the time picker; the date picker
				// takes the day.
				timePickerStart.Time = new TimeSpan(_vm.Model.HolidayTime.Hour, _vm.Model.HolidayTime.Minute, _vm.Model.HolidayTime.Second);
				datePickerEnd.Date = _vm.Model.HolidayTimeEnd;
				timePickerEnd.Time = new TimeSpan(_vm.Model.HolidayTimeEnd.Hour, _vm.Model.HolidayTimeEnd.Minute, _vm.Model.HolidayTimeEnd.Second);
				btnDelete.IsVisible = true;
			}
			else
			{
				_vm.ActionName = ActionNames.Create;
				_vm.Model = new Entities.Holiday();
				lblMode.Text = Strings.CreateHoliday;
			}

			if (_vm.ActionName != ActionNames.Create && _vm.ActionName != ActionNames.Update)
				throw new InvalidOperationException("Invalid Holiday ActionName");
		}

		public void OnBtnDownload(object sender, EventArgs e)
		{
            try
            {
                if (Utilities.PingServer())
				{
					// Must run before Commit so the model holds the edited fields. A null
					// description makes Trim throw, and the catch below reports it as an unknown
					// error.
					UpdateVM();
					Commit();
				}
				else
				{
					this.DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
				}
			}
			catch (Exception)
			{
			    this.DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
		}

		public void OnBtnDelete(object sender, EventArgs e)
		{
			try
			{
			    if (Utilities.PingServer())
			    {
			        // The form is not read here, so unsaved edits are ignored and the model is
			        // sent as it was loaded.
			        _vm.ActionName = ActionNames.Delete;
			        Commit();
			    }
			    else
			    {
			        this.DisplayAlert(Strings.Prompt_UnreachableHost, "", "OK");
			    }
			}
			catch (Exception)
			{
			    this.DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
            }
		}

		public void OnSwitchDownNow(object sender, EventArgs e)
		{
			// Only records the switch state on the view model; nothing on this page reads it.
			_vm.DownloadNow = switchDownloadNow.IsToggled;
		}

		private void UpdateVM()
		{
			_vm.Model.HolidayName = txtDescription.Text.Trim();
			// Joins the day from the date picker with the clock from the time picker, keeping
			// seconds.
			_vm.Model.HolidayTime = new DateTime(datePickerStart.Date.Year, datePickerStart.Date.Month, datePickerStart.Date.Day,
								   timePickerStart.Time.Hours, timePickerStart.Time.Minutes, timePickerStart.Time.Seconds);
			_vm.Model.HolidayTimeEnd = new DateTime(datePickerEnd.Date.Year, datePickerEnd.Date.Month, datePickerEnd.Date.Day,
								   timePickerEnd.Time.Hours, timePickerEnd.Time.Minutes, timePickerEnd.Time.Seconds);
		}

		private void Commit()
		{
			activityIndicator.IsRunning = true;
			// Sets IsValid and ErrorFlag, which the next lines read.
			_vm.ValidateCommit();

			if (_vm.IsValid)
			{
				// The token cancels after 500 ms; the continuation runs on completion, cancellation
				// or fault alike, and the page is popped only when the server took the change.
				var token = new CancellationTokenSource(500);
				_vm.Commit(token.Token).ContinueWith((a) =>
				{
					// Runs on a background thread, so the indicator stays visible about one second
					// after the task ends.
					Thread.Sleep(1000);
					Device.BeginInvokeOnMainThread(() =>
					{
						activityIndicator.IsRunning = false;
						// Result is read only after a completed status, because reading it on a
						// faulted or cancelled task would throw.
						if (a.Status == TaskStatus.RanToCompletion && a.Result.Succeeded)
							Navigation.PopAsync();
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
		/// Create and Update share error flags 1 to 3, and Delete uses only flag 1. Any other flag
		/// shows no alert.
		/// </summary>
		private void ShowValidationErrors(ActionNames action)
		{
			switch (action)
			{
				case ActionNames.Create:
				    ShowCreateValidationErrors();
					break;

				case ActionNames.Update:
				    ShowUpdateValidationErrors();
					break;

				case ActionNames.Delete:
				    ShowDeleteValidationErrors();
					break;
			}
		}

		private void ShowUpdateValidationErrors()
		{
		    switch (_vm.ErrorFlag)
            {
                case 1:
                    this.DisplayAlert(Strings.Required_description, "", "OK");
                    break;

                case 2:
                    this.DisplayAlert(Strings.Error_DescriptionExists, "", "OK");
                    break;

                case 3:
                    this.DisplayAlert(Strings.InvalidEndDate, "", "OK");
                    break;
            }
        }

		private void ShowCreateValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1:
                    this.DisplayAlert(Strings.Required_description, "", "OK");
                    break;

                case 2:
                    this.DisplayAlert(Strings.Error_DescriptionExists, "", "OK");
                    break;

                case 3:
                    this.DisplayAlert(Strings.InvalidEndDate, "", "OK");
                    break;
            }
        }

		private void ShowDeleteValidationErrors()
		{
			switch (_vm.ErrorFlag)
			{
				case 1:
					this.DisplayAlert(Strings.InvalidId, "", "OK");
					break;
			}
		}
    }
}
