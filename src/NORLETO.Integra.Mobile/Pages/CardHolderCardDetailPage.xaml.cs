/*
 * Creates or edits a card. The constructor picks update mode when AppCache holds a current card
 * and create mode otherwise, fills the form from a CardViewModel, and then enables controls based
 * on the user's permissions. The download button first checks that the server answers. It then
 * copies the form back into the view model, validates it and commits it asynchronously with a
 * timeout. Results are marshalled to the UI thread to stop the indicator and either alert or pop
 * the page. Validation failures raise one alert, chosen by the mode and the view model's error
 * flag.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;
using Xamarin.Forms.Xaml;

namespace NORLETO.Integra.Mobile.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CardHolderCardDetailPage : ContentPage
	{
		private CardViewModel _vm;
		/// <summary>
		/// Maps each access level's ALNumber to its position in AppCache.Instance.AccessLevels,
		/// which is also the order of the names in dropAccessLevel.
		/// </summary>
		Dictionary<int, int> AccessLevelNumberToIndex;

		bool CanReadWriteCard
		{
			get { return AppCache.Instance.CurrentUser.CanReadWriteModule(DatabaseModule.Cards); }
		}

		bool CanViewHistoryReport
		{
			get { return AppCache.Instance.CurrentUser.HasMonitorPermission(MonitorCommand.HistoryRpt); }
		}

		public CardHolderCardDetailPage()
		{
			this.InitializeComponent();
			// The map must exist before the update branch looks up the card's level, and it is
			// built from the same cached list that fills the drop-down next, so the positions
			// match.
			this.CreateAccessLevelMap();

			dropAccessLevel.ItemsSource = AppCache.Instance.AccessLevels.AsEnumerable().Select(i => i.ALName).ToArray();
			dropStatus.ItemsSource = Enum.GetNames(typeof(CardStatus));

			if (AppCache.Instance.CurrentCard != null)
			{
				_vm = new CardViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentCard);
				_vm.ActionName = ActionNames.Update;
				
				lblMode.Text = Strings.EditCard;
				txtCardNumber.Text = _vm.CardNumber;
				txtCardName.Text = _vm.CardName;
				datePickerExpiryDate.Date = _vm.ExpiryDate;				
				// A card whose access level number is not in the cached list makes this lookup
				// throw KeyNotFoundException out of the constructor.
				dropAccessLevel.SelectedIndex = AccessLevelNumberToIndex[_vm.AccessLevel];
				// Status is used directly as a picker position in the CardStatus name list, so
				// status values must match their place in that list.
				dropStatus.SelectedIndex = _vm.Status;
			}
			else
			{
				var card = new Card();
				_vm = new CardViewModel(AppCache.Instance.SiteId, card);
				_vm.ActionName = ActionNames.Create;

				lblMode.Text = Strings.NewCard;
				dropAccessLevel.SelectedIndex = 0;
				dropStatus.SelectedIndex = 0;
			}

			// The constructor sets only Create or Update, so the Read branch of CheckPermissions
			// is not reached from here.
			CheckPermissions(_vm.ActionName);

			if(_vm.ActionName != ActionNames.Create && _vm.ActionName != ActionNames.Update)
				throw new InvalidOperationException("Invalid Card ActionName");
		}

		private void CreateAccessLevelMap()
		{
			try
			{
				var accessLevels = AppCache.Instance.AccessLevels.AsEnumerable().Select(i => i.ALName).ToArray();
				AccessLevelNumberToIndex = new Dictionary<int, int>();

				for (int i = 0; i < accessLevels.Length; i++)
				{
					// Keys are ALNumber and values are list positions, e.g. levels [ALNumber 5,
					// ALNumber 2] give {5:0, 2:1}. Levels are taken by position, so a name that
					// appears twice keeps both numbers.
					AccessLevelNumberToIndex.Add(AppCache.Instance.AccessLevels.ElementAt(i).ALNumber, i);
				}
			}
			catch (Exception)
			{
				// Duplicate ALNumber values make Add throw and land here. The alert and the pop
				// are not awaited, so the constructor carries on with a partial map.
				this.DisplayAlert("Failed to load Access Levels", "", "OK");
				Navigation.PopAsync(); 
			}
		}

		/// <summary>
		/// Read locks every field and hides download. Update always locks the card number and gates
		/// the other fields on write permission. Create also unlocks the number and hides history.
		/// </summary>
		private void CheckPermissions(ActionNames action)
		{
			switch(action)
			{
				case ActionNames.Read:

					txtCardNumber.IsEnabled = false;
					txtCardName.IsEnabled = false;
					datePickerExpiryDate.IsEnabled = false;
					
					dropAccessLevel.IsEnabled = false;
					dropStatus.IsEnabled = false;

					btnDownload.IsVisible = false;

					btnHistory.IsVisible = this.CanViewHistoryReport;
					break;

				case ActionNames.Update:

					txtCardNumber.IsEnabled = false;

					dropStatus.IsEnabled = dropAccessLevel.IsEnabled = datePickerExpiryDate.IsEnabled = 
						txtCardName.IsEnabled = this.CanReadWriteCard;
					
					btnDownload.IsEnabled = this.CanReadWriteCard;

					btnHistory.IsVisible = this.CanViewHistoryReport;
					break;

				case ActionNames.Create:

					dropAccessLevel.IsEnabled = dropStatus.IsEnabled = datePickerExpiryDate.IsEnabled = 
						txtCardName.IsEnabled = txtCardNumber.IsEnabled = this.CanReadWriteCard;

					btnDownload.IsEnabled = this.CanReadWriteCard;

					btnHistory.IsVisible = false;
					break;
			}
		}

		public void OnBtnDownload(object sender, EventArgs e)
		{
			try
			{
				// If the ping fails, the view model is left untouched.
				if (Utilities.PingServer())
				{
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
				// This catches only synchronous errors, such as a null selection in UpdateVM.
				// Failures of the commit task itself are reported in Commit's continuation.
				this.DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
			}
		}

		public void OnBtnHistory(object sender, EventArgs e)
		{
			Navigation.PushAsync(new HistoryListByCardPage(_vm.CardNumber));
		}

		private void UpdateVM()
		{ 
			if(_vm.CardNumber != txtCardNumber.Text.Trim())
			{
				_vm.CardNumber = txtCardNumber.Text.Trim();
			}
			_vm.CardName = txtCardName.Text.Trim();
			_vm.ExpiryDate = datePickerExpiryDate.Date;
			// The selected name is matched case-insensitively and the first hit wins, so two
			// levels whose names differ only in case both resolve to the first one's number.
			_vm.AccessLevel = AppCache.Instance.AccessLevels.FirstOrDefault(a => 
				a.ALName.Equals(dropAccessLevel.SelectedItem.ToString(), StringComparison.CurrentCultureIgnoreCase)).ALNumber;
			_vm.Status = dropStatus.SelectedIndex;
		}

		private void Commit()
		{
			// Every branch below stops this indicator again.
			activityIndicator.IsRunning = true;
			//Appear Indicator

			   _vm.ValidateCommit();
			   if (_vm.IsValid)
			   {
				   // The token cancels the commit after AppCache.Instance.CancellationTriggerTime.
				   var cts = new CancellationTokenSource(AppCache.Instance.CancellationTriggerTime);

				   // The continuation runs off the UI thread, hence each UI change is posted to
				   // the main thread. Faulted and canceled are tested first because IsCompleted is
				   // also true for them, and reading Result on a faulted task would throw.
				   _vm.Commit(cts.Token).ContinueWith(a =>
				   {
					   if (a.IsFaulted)
					   {
						   Device.BeginInvokeOnMainThread(() =>
						   {
							   activityIndicator.IsRunning = false;
							   this.DisplayAlert(Strings.Error_TryAgain, "", "OK");
						   });
					   }
					   else if (a.IsCanceled)
					   {
						   Device.BeginInvokeOnMainThread(() =>
						   {
							   activityIndicator.IsRunning = false;
							   this.DisplayAlert(Strings.OperationCanceled, "", "OK");
						   });
					   }
					   else if (a.IsCompleted)
					   {
						   // A commit that completes but returns null or not Succeeded is reported
						   // as failed.
						   if (a.Result != null && a.Result.Succeeded)
						   {
							   Device.BeginInvokeOnMainThread(() =>
							   {
								   // This blocks the UI thread for one second before the page is
								   // popped.
								   Thread.Sleep(1000);
								   activityIndicator.IsRunning = false;
								   Navigation.PopAsync();
							   });
						   }
						   else
						   {
							   Device.BeginInvokeOnMainThread(() =>
							   {
								   activityIndicator.IsRunning = false;
								   this.DisplayAlert(Strings.OperationFailed, "", "OK");
							   });
						   }
					   }
					   else
					   {
						   Device.BeginInvokeOnMainThread(() =>
						   {
							   activityIndicator.IsRunning = false;
							   this.DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
						   });
					   }
				   });
			   }
			   else
			   {
				   activityIndicator.IsRunning = false;
				   // Update reports only the missing number or name. Create also reports a
				   // duplicate or invalid number. Other flags show no alert.
				   ShowValidationErrors(_vm.ActionName);
			   }
		}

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
			}
		}

		private void ShowUpdateValidationErrors()
		{
			switch (_vm.ErrorFlag)
			{
				case Flags.CardNumber:
					this.DisplayAlert(Strings.Required_cardnumber, "", "OK");
					break;
				case Flags.CardName:
					this.DisplayAlert(Strings.Required_card_name, "", "OK");
					break;
			}
		}

		private void ShowCreateValidationErrors()
		{
			switch (_vm.ErrorFlag)
			{
				case Flags.CardNumber:
					this.DisplayAlert(Strings.Required_cardnumber, "", "OK");
					break;
				case Flags.CardName:
					this.DisplayAlert(Strings.Required_card_name, "", "OK");
					break;
				case Flags.CardNumberUnique:
					this.DisplayAlert(Strings.Error_CardNumberExists, "", "OK");
					break;
				case Flags.CardNumberInvalid:
					this.DisplayAlert(Strings.invalid_cardnumber, "", "OK");
					break;
			}
		}
    }
}
