/*
 * Code-behind for a Xamarin.Forms page that creates a card holder, or edits the one in
 * AppCache.Instance.CurrentCardHolder. The constructor builds a map from access-level number to
 * list position and fills both pickers. It then wraps either the existing holder or a new one with
 * one blank Card in a CardHolderViewModel, and enables controls by action and by the current
 * user's permissions. The download button copies the trimmed form values into the view model and
 * commits them with a timeout. Results come back on the main thread: success closes the page, and
 * failures or validation errors show an alert.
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
    public partial class CardHolderEditPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and shared by every handler, so its ActionName decides both
        /// the permission layout and which validation messages apply.
        /// </summary>
        private CardHolderViewModel _vm;
        /// <summary>
        /// Maps an access level's ALNumber to its position in AccessLevels, which is the same order
        /// as the picker items. For example, levels numbered 5 and 9 give {5→0, 9→1}, so a holder
        /// at level 9 selects picker item 1.
        /// </summary>
        private Dictionary<int, int> AccessLevelNumberToIndex;

        /// <summary>
        /// These permission properties read CurrentUser again each time they are used.
        /// </summary>
        private bool CanReadWriteCardHolder { get { return AppCache.Instance.CurrentUser.CanReadWriteModule(DatabaseModule.CardHolders); } }
        private bool CanReadWriteCard { get { return AppCache.Instance.CurrentUser.CanReadWriteModule(DatabaseModule.Cards); } }
        private bool CanReadWriteCardProps { get { return AppCache.Instance.CurrentUser.CanReadWriteModule(DatabaseModule.CardProperties); } }

        private bool CanViewHistoryReport { get { return AppCache.Instance.CurrentUser.HasMonitorPermission(MonitorCommand.HistoryRpt); } }

        public CardHolderEditPage()
        {
            InitializeComponent();

            // Must run before the access level is selected below, because that step looks the
            // holder's level up in the map.
            CreateAccessLevelMap();

            // The picker lists names in AccessLevels order, so a picker index and a map value
            // point to the same level.
            dropAccessLevel.ItemsSource = AppCache.Instance.AccessLevels.AsEnumerable().Select(i => i.ALName).ToArray();

            // Status is read from and written back to this picker as a list position
            // (SelectedIndex), not parsed from the selected name.
            dropStatus.ItemsSource = Enum.GetNames(typeof(CardStatus));

            if (AppCache.Instance.CurrentCardHolder != null)
            {
                _vm = new CardHolderViewModel(AppCache.Instance.SiteId, AppCache.Instance.CurrentCardHolder);
                _vm.ActionName = ActionNames.Update;
                lblMode.Text = Strings.EditCardHolder;
                txtCardNumber.Text = _vm.CardNumber;
                txtFirstName.Text = _vm.FirstName;
                txtLastName.Text = _vm.LastName;
                // The dictionary indexer throws KeyNotFoundException here if the holder's
                // AccessLevel number is not in the map.
                dropAccessLevel.SelectedIndex = AccessLevelNumberToIndex[_vm.AccessLevel];
                dropStatus.SelectedIndex = _vm.Status;
            }
            else 
            {
                CardHolder ch = new CardHolder();    // Create new card holder
                ch.Cards.Add(new Card());
                _vm = new CardHolderViewModel(AppCache.Instance.SiteId, ch);
                _vm.ActionName = ActionNames.Create;
                lblMode.Text = Strings.NewCardHolder;
                // A new holder starts on the first access level and the first status name.
                dropAccessLevel.SelectedIndex = 0;
                dropStatus.SelectedIndex = 0;
            }

            // Runs once, with the action fixed just above, so the Read branch is not reached from
            // this constructor.
            CheckPermissions(_vm.ActionName);

            if (_vm.ActionName != ActionNames.Create && _vm.ActionName != ActionNames.Update)
                throw new InvalidOperationException("Invalid Card Holder ActionName");
        }        

        /// <summary>
        /// Fills AccessLevelNumberToIndex. On any exception it shows an alert and pops the page;
        /// neither call is awaited, so the constructor carries on.
        /// </summary>
        private void CreateAccessLevelMap()
        {
            try
            {
                // Only the length of this array is used; the numbers are read again from
                // AccessLevels by position.
                var accessLevels = AppCache.Instance.AccessLevels
                                    .AsEnumerable().Select(i => i.ALName).ToArray();

                // Two access levels with the same ALNumber make Add throw, which lands in the
                // catch below. Levels are taken by position, so repeated names keep their own
                // numbers.
                AccessLevelNumberToIndex = new Dictionary<int, int>();

                for (int i = 0; i < accessLevels.Length; i++)
                {
                    AccessLevelNumberToIndex.Add(
                        AppCache.Instance.AccessLevels.ElementAt(i)
                        .ALNumber, i);
                }
            }
            catch (Exception)
            {
                DisplayAlert("Failed to load Access Levels", "", "OK");
                Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Sets which entries and buttons are usable. Card number, access level and status stay
        /// locked in Update, so an edit can change only the names. btnDownload.IsVisible is set
        /// only in the Read branch.
        /// </summary>
        private void CheckPermissions(ActionNames action)
        {
            switch (action)
            {                
                case ActionNames.Read:
                    txtCardNumber.IsEnabled = false;
                    txtFirstName.IsEnabled = false;
                    txtLastName.IsEnabled = false;
                    dropAccessLevel.IsEnabled = false;
                    dropStatus.IsEnabled = false;
                    btnDownload.IsVisible = false;
                    btnHistory.IsVisible = CanViewHistoryReport;
                    btnShowCards.IsVisible = true;
                    break;

                case ActionNames.Update:
                    txtCardNumber.IsEnabled = false;
                    txtFirstName.IsEnabled = txtLastName.IsEnabled = CanReadWriteCardHolder;
                    dropAccessLevel.IsEnabled = false;
                    dropStatus.IsEnabled = false;
                    // In Update, either card-property or card-holder write permission is enough to
                    // enable the download button.
                    btnDownload.IsEnabled = (CanReadWriteCardProps || CanReadWriteCardHolder);
                    btnHistory.IsVisible = CanViewHistoryReport;
                    btnShowCards.IsVisible = true;
                    break;

                case ActionNames.Create:
                    txtCardNumber.IsEnabled = txtFirstName.IsEnabled = txtLastName.IsEnabled = CanReadWriteCardHolder;
                    dropAccessLevel.IsEnabled = dropStatus.IsEnabled = CanReadWriteCardProps;
                    // A new holder can be sent only if the user has write access to holders, cards
                    // and card properties.
                    btnDownload.IsEnabled = CanReadWriteCardHolder && CanReadWriteCard && CanReadWriteCardProps;
                    btnHistory.IsVisible = false;
                    btnShowCards.IsVisible = false;
                    break;
            }
        }
        
        /// <summary>
        /// The server is pinged before anything is read from the form. Exceptions from UpdateVM, or
        /// from starting the commit, end up in the catch. Failures inside the async continuation
        /// are handled in Commit instead.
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

        public void OnBtnHistory(object sender, EventArgs e)
        {
            // Opens the history list for the card number held in the view model, not the text in
            // the entry.
            Navigation.PushAsync(new HistoryListByCardPage(_vm.CardNumber));
        }

        public void OnBtnShowCards(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CardHolderCardListPage(_vm.GetCards()));
        }

        /// <summary>
        /// Copies the form into the view model. A null entry Text makes Trim throw, which
        /// OnBtnDownload catches.
        /// </summary>
        private void UpdateVM()
        {
            // CardNumber is assigned only when the trimmed text differs from the current value.
            if (_vm.CardNumber != txtCardNumber.Text.Trim())
            {
                _vm.CardNumber = txtCardNumber.Text.Trim();
            }

            _vm.FirstName = txtFirstName.Text.Trim();
            _vm.LastName = txtLastName.Text.Trim();
            // Picks the first level whose name matches the selected item, ignoring case. If no
            // name matches, FirstOrDefault gives null and reading ALNumber throws.
            _vm.AccessLevel = AppCache.Instance.AccessLevels.FirstOrDefault(a => a.ALName.Equals(dropAccessLevel.SelectedItem.ToString(), StringComparison.CurrentCultureIgnoreCase)).ALNumber;
            _vm.Status = dropStatus.SelectedIndex;
        }

        /// <summary>
        /// The activity indicator starts before validation, so every path below has to stop it,
        /// including the invalid-input branch.
        /// </summary>
        private void Commit()
        {
            activityIndicator.IsRunning = true;

            // ValidateCommit sets IsValid, and sets ErrorFlag for ShowValidationErrors to read.
            _vm.ValidateCommit();
            if (_vm.IsValid)
            {
                // The token cancels itself after AppCache.Instance.CancellationTriggerTime.
                CancellationTokenSource tokenSource = new CancellationTokenSource(AppCache.Instance.CancellationTriggerTime);

                // The continuation runs off the UI thread, so every branch marshals back with
                // BeginInvokeOnMainThread before touching controls. It runs however the commit
                // ends, so a timeout takes the canceled branch.
                _vm.Commit(tokenSource.Token).ContinueWith((a) =>
                {
                    // The token source is disposed as soon as the task ends, because nothing uses
                    // it afterwards.
                    tokenSource.Dispose();
                    if (a.IsFaulted)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            activityIndicator.IsRunning = false;
                            DisplayAlert(Strings.Error_TryAgain, "", "OK");
                        });
                    }
                    else if (a.IsCanceled)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            activityIndicator.IsRunning = false;
                            DisplayAlert(Strings.OperationCanceled, "", "OK");
                        });
                    }
                    else if (a.IsCompleted)
                    {
                        // A completed task with a null Result counts as a failed operation.
                        if (a.Result != null && a.Result.Succeeded)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // This sleep blocks the main thread for one second before the page
                                // is popped.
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
                                DisplayAlert(Strings.OperationFailed, "", "OK");
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            activityIndicator.IsRunning = false;
                            DisplayAlert(Strings.ErrorUnknown_TryAgain, "", "OK");
                        });
                    }
                });
            }
            else
            {
                activityIndicator.IsRunning = false;
                ShowValidationErrors(_vm.ActionName);
            }
        }

        /// <summary>
        /// Only Create and Update have messages; any other action shows nothing.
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
            }
        }

        /// <summary>
        /// An edit checks three flags: 1 card number, 2 first name, 3 last name. Any other value
        /// shows no alert.
        /// </summary>
        private void ShowUpdateValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1:
                    DisplayAlert(Strings.Required_cardnumber, "", "OK");
                    break;

                case 2:
                    DisplayAlert(Strings.Required_firstname, "", "OK");
                    break;

                case 3:
                    DisplayAlert(Strings.Required_lastname, "", "OK");
                    break;
            }
        }

        /// <summary>
        /// Uses the same flags 1–3 as edits, plus 4 for a card number that already exists and 5 for
        /// an invalid one.
        /// </summary>
        private void ShowCreateValidationErrors()
        {
            switch (_vm.ErrorFlag)
            {
                case 1:
                    DisplayAlert(Strings.Required_cardnumber, "", "OK");
                    break;

                case 2:
                    DisplayAlert(Strings.Required_firstname, "", "OK");
                    break;

                case 3:
                    DisplayAlert(Strings.Required_lastname, "", "OK");
                    break;

                case 4:
                    DisplayAlert(Strings.Error_CardNumberExists, "", "OK");
                    break;

                case 5:
                    DisplayAlert(Strings.invalid_cardnumber, "", "OK");
                    break;
            }          
        }

        /// <summary>
        /// Cuts the entry back to Strings.max_card_number characters. For example, with a limit of
        /// 10, pasting 12 characters keeps the first 10. Setting Text raises this handler again,
        /// and that second pass finds the length within the limit.
        /// </summary>
        public void OnCardTextChanged(object sender, EventArgs e)
        {
            if (txtCardNumber.Text.Length > Strings.max_card_number)
            {
                txtCardNumber.Text = txtCardNumber.Text.Substring(0, Strings.max_card_number);
            }
        }

        /// <summary>
        /// Same truncation rule for the first name, using Strings.max_fname.
        /// </summary>
        public void OnFirstTextChanged(object sender, EventArgs e)
        {
            if (txtFirstName.Text.Length > Strings.max_fname)
            {
                txtFirstName.Text = txtFirstName.Text.Substring(0, Strings.max_fname);
            }
        }

        /// <summary>
        /// Same truncation rule for the last name, using Strings.max_lname.
        /// </summary>
        public void OnLastTextChanged(object sender, EventArgs e)
        {
            if (txtLastName.Text.Length > Strings.max_lname)
            {
                txtLastName.Text = txtLastName.Text.Substring(0, Strings.max_lname);
            }
        }

    }
}
