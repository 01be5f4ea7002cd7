/*
 * Gathers rule checks that cut across pages: the device locale, status text and icons derived from
 * status bits, user permissions, controls hidden or disabled for a user with fewer rights, and
 * validation alerts on holder, card, holiday and schedule saves. It also covers the login history
 * list and the alerts shown when the server is down. Most tests drive pages through the Harness.
 * Some build entities and view models directly to reach rules the pages cannot easily trigger. All
 * of them share the process-wide AppCache, which is one reason the tests run one at a time.
 */
using System.Globalization;
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Droid.Interface;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Pages;
using NORLETO.Integra.Mobile.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// The device locale, and the rules and error paths the pages rest on.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void DeviceLocaleComesFromTheAndroidSide()
        {
            using (var h = new Harness())
            {
                var culture = CultureInfo.CurrentCulture;
                try
                {
                    // The culture is changed for this thread and restored in finally, so the tests
                    // that run later see the original one.
                    CultureInfo.CurrentCulture = new CultureInfo("fr-CA");
                    // DependencyService must resolve ILocale to the Android implementation for
                    // App.GetLocale to read the culture.
                    Assert.IsType<DroidLocale>(DependencyService.Get<ILocale>());
                    // The culture name fr-CA comes back in lower case with an underscore, as
                    // fr_ca.
                    Assert.Equal("fr_ca", App.GetLocale());
                }
                finally
                {
                    CultureInfo.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void StatusTextAndImageFollowTheStatusBits()
        {
            // Text and image are computed from the flags in Status: LockStatus together with
            // ForcedEntryAlarm reads as unlocked with forced entry and gets a red icon.
            var forced = new Door { Status = (int)(DoorStatusEnum.LockStatus | DoorStatusEnum.ForcedEntryAlarm) };
            Assert.Equal(("Unlocked Forced Entry", "door_red"), (forced.StatusString, forced.Image));
            // With 0x100 added to the tamper flag, the door still reads as locked with a tamper
            // alarm, gets the red_x icon, and IsUnlocked stays false.
            var tamper = new Door { Status = 0x100 | (int)DoorStatusEnum.TemperAlarm };
            Assert.Equal(("Locked Tamer Alarm", "door_red_x"), (tamper.StatusString, tamper.Image));
            Assert.False(tamper.IsUnlocked);

            var trouble = new Input { Status = (int)(InputStatusEnum.Disarmed | InputStatusEnum.Trouble) };
            // Disarmed together with Trouble gives a red input icon, and IsDisarmed is true.
            Assert.Equal(("Disarmed Trouble", "input_red", true), (trouble.StatusString, trouble.Image, trouble.IsDisarmed));
            var unknown = new Input { Status = (int)InputStatusEnum.Unknown };
            Assert.Equal(("Unknown", "input_grey"), (unknown.StatusString, unknown.Image));

            var output = new Output { Status = (int)OutputStatusEnum.Unknown };
            // An unknown output status counts as on and gets a grey icon.
            Assert.Equal(("Unknown", "output_grey", true), (output.StatusString, output.Image, output.IsOn));
            Assert.True(new Output { Status = (int)OutputStatusEnum.Off }.IsOff);
            // With 0x100 added, an Off output still reads as not on.
            Assert.False(new Output { Status = 0x100 | (int)OutputStatusEnum.Off }.IsOn);
        }

        [Fact]
        public void UserPermissionsComeFromModuleAndCommandLists()
        {
            using (var h = new Harness())
            {
                // The guard login has read-write on card holders, read-only on cards, and no
                // access to card properties. It may grant access but not lock doors, and it has no
                // history report permission.
                h.LoginBehindCheck("guard", "guard");
                var user = AppCache.Instance.CurrentUser;
                Assert.True(user.CanReadWriteModule(DatabaseModule.CardHolders));
                Assert.True(user.CanReadModuleOnly(DatabaseModule.Cards));
                Assert.False(user.CanReadWriteModule(DatabaseModule.CardProperties));
                Assert.True(user.HasPanelCommandPermission(PanelCommand.GrantAccess));
                Assert.False(user.HasPanelCommandPermission(PanelCommand.LockDoor));
                Assert.False(user.HasMonitorPermission(MonitorCommand.HistoryRpt));
                // A User with the admin operator number and no other lists set still passes both a
                // panel command check and a module check.
                var admin = new User { OperatorNumber = User.NORLETO_ADMIN_OPERATOR_ID };
                Assert.True(admin.HasPanelCommandPermission(PanelCommand.Disarm) && admin.CanReadWriteModule(DatabaseModule.Cards));
            }
        }

        [Fact]
        public void ControlsFollowTheRightsOfAUserWithFewerRights()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck("guard", "guard");
                h.Open(new CardListPage());
                h.Do("type searchBar 1002", "select listView 0");
                var screen = h.Screen;
                // The trailing newline proves the first-name line ends without "(disabled)",
                // because the guard may edit holders.
                Assert.Contains("txtFirstName: entry \"Bob\" (First Name)\n", screen);
                Assert.Contains("btnShowCards: image card_icon (tap)\n", screen);
                // The guard, who lacks HistoryRpt, gets no history button on the holder page.
                Assert.DoesNotContain("btnHistory", screen);
                h.Do("tap btnShowCards", "select listView 0");
                // Cards are read-only for the guard, so the card form shows its fields and its
                // save button disabled.
                Assert.Contains("txtCardName: entry \"Bob badge\" (Card name) (disabled)", h.Screen);
                Assert.Contains("btnDownload: image save_button (tap) (disabled)", h.Screen);
                // The three backs leave the card, the cards list and the holder, which reaches the
                // holder list; toolbar item 0 then opens a new holder.
                h.Do("back", "back", "back", "tool 0");
                // The picker renders its selected item in brackets and all its options in
                // parentheses. For the guard, even a new holder's access level cannot be changed.
                Assert.Contains("dropAccessLevel: picker [All Doors] (All Doors, Office Hours, Lobby Only, Lobby Only) (disabled)", h.Screen);
                Assert.Contains("btnDownload: image save_button (tap) (disabled)", h.Screen);

                h.Open(new DoorListPage());
                h.Do("select listView 0");
                screen = h.Screen;
                // The detail page shows only the door commands this user may send: grant access,
                // not lock or unlock.
                Assert.Contains("btnGrantAccess", screen);
                Assert.DoesNotContain("btnLock", screen);
                Assert.DoesNotContain("btnUnlock", screen);

                h.Open(new InputListPage());
                h.Do("select listView 0", "toggle btnSwitch");
                // Without Disarm permission the toggle raises this alert, the switch returns to
                // on, and the server keeps status 1, which is armed.
                Assert.True(h.UntilAlert("No [Disarm] permission."));
                Assert.Contains("btnSwitch: switch on", h.Screen);
                Assert.Equal(1, h.Get<int>("api/ip/status/Main/1"));
            }
        }

        [Fact]
        public void HolderAndCardSavesAlertOnEachFailedRule()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // Each attempt fixes the previous error and meets the next one: a missing card
                // number, an existing number (1001), a non-numeric number (12ab), and finally a
                // blank last name.
                h.Do("tool 0", "type txtFirstName Eve", "type txtLastName Stone", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Required_cardnumber));
                h.Do("type txtCardNumber 1001", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Error_CardNumberExists));
                h.Do("type txtCardNumber 12ab", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.invalid_cardnumber));
                // "type txtLastName  " enters only whitespace, which counts as a missing last
                // name.
                h.Do("type txtLastName  ", "type txtCardNumber 3003", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Required_lastname));
                // None of the refused saves created a holder for 3003.
                Assert.Empty(h.Get<List<CardHolder>>("api/ch/Main/3003"));

                // The test goes back to the holder list, opens Carol's first card and blanks its
                // name.
                h.Do("back", "type searchBar 1003", "select listView 0", "tap btnShowCards", "select listView 0",
                     "type txtCardName  ", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Required_card_name));

                // an update without any change is refused
                var card = new ViewModels.CardViewModel("Main", h.Get<List<Card>>("api/c/Main/3")[0]) { ActionName = ActionNames.Update };
                card.ValidateCommit();
                Assert.Equal((false, 4), (card.IsValid, card.ErrorFlag));
                // a new expiry date or card number alone is a modification
                card.ExpiryDate = card.ExpiryDate.AddDays(1);
                card.ValidateCommit();
                Assert.True(card.IsValid);
                // Setting CardNumber in the initializer, after the loaded card, makes the number
                // differ from the stored one.
                card = new ViewModels.CardViewModel("Main", h.Get<List<Card>>("api/c/Main/3")[0]) { ActionName = ActionNames.Update, CardNumber = "1009" };
                card.ValidateCommit();
                Assert.True(card.IsValid);
                // The holder view model accepts the same number change as a valid update.
                var holder = new ViewModels.CardHolderViewModel("Main", h.Get<List<CardHolder>>("api/ch/Main/1003")[0]) { ActionName = ActionNames.Update, CardNumber = "1009" };
                holder.ValidateCommit();
                Assert.True(holder.IsValid);
            }
        }

        [Fact]
        public void HolidayAndScheduleSavesAlertOnEachFailedRule()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new HolidayListPage());
                // An empty form fails first on the description. "christmas" is then refused as a
                // duplicate of the seeded Christmas despite the different case. Last, an end date
                // before the start is refused.
                h.Do("tool 0", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Required_description));
                h.Do("type txtDescription christmas", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Error_DescriptionExists));
                h.Do("type txtDescription Easter", "date datePickerEnd 2020-01-01", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.InvalidEndDate));
                // None of the refused saves reached the server, which still holds two holidays.
                Assert.Equal(2, h.Get<List<Holiday>>("api/hd/Main").Count);

                // a holiday another operator removed meanwhile is neither saved nor deleted
                h.Do("back", "select listView 0");
                // The holiday open on the phone is deleted on the server through a route of its
                // own, so the phone's save and delete both target an entry that is gone.
                h.Post("api/hd/d/Main/" + AppCache.Instance.CurrentHoliday.HolidayNumber + "/false");
                h.Do("tap btnDownload");
                Assert.True(h.UntilAlert(Strings.OperationFailed));
                h.Do("tap btnDelete");
                // Waiting for a count of two tells the delete's alert apart from the save's.
                Assert.True(h.Until(() => h.Phone.Alerts.Count(a => a.Contains(Strings.OperationFailed)) == 2));
                Assert.IsType<HolidayEditPage>(h.Phone.CurrentPage);

                h.Open(new ScheduleListPage());
                h.Do("select listView 1", "type txtDescription  ", "tap btnDownload");
                Assert.True(h.UntilAlert(Strings.Required_description));
                // Alerts pile up for the whole test, so the count is taken now to spot a new
                // duplicate alert.
                var before = h.Phone.Alerts.Count(a => a.Contains(Strings.Error_DescriptionExists));
                // "office hours" differs from the Office Hours schedule only in case and is
                // refused as a duplicate.
                h.Do("type txtDescription office hours", "tap btnDownload");
                Assert.True(h.Until(() => h.Phone.Alerts.Count(a => a.Contains(Strings.Error_DescriptionExists)) > before));
                // After both refused saves, row 1 on the server is still named Night Shift.
                Assert.Equal("Night Shift", h.Get<List<Schedule>>("api/sc/Main")[1].Name);
                // nor a schedule another operator removed meanwhile
                h.Post("api/sc/d/Main/" + AppCache.Instance.CurrentSchedule.ID + "/false");
                // Restoring the name leaves the form otherwise valid, so this third
                // OperationFailed alert can only come from the schedule being gone; the edit page
                // stays open.
                h.Do("type txtDescription Night Shift", "tap btnDownload");
                Assert.True(h.Until(() => h.Phone.Alerts.Count(a => a.Contains(Strings.OperationFailed)) == 3));
                Assert.IsType<ScheduleEditPage>(h.Phone.CurrentPage);

                // a schedule without periods opens without them
                AppCache.Instance.CurrentSchedule = new Schedule { ID = 1, Name = "Office Hours", TimeZones = null };
                h.Open(new ScheduleEditPage());
                Assert.DoesNotContain("btnPeriod1", h.Screen);

                // Deleting a schedule that was never saved fails validation with error flag 1.
                var unsaved = new ScheduleEditViewModel("Main") { Model = new Schedule(), ActionName = ActionNames.Delete };
                unsaved.ValidateCommit();
                Assert.Equal((false, 1), (unsaved.IsValid, unsaved.ErrorFlag));
            }
        }

        [Fact]
        public void LoginHistoryKeepsOneEntryPerLoginNewestFirst()
        {
            using (var h = new Harness())
            {
                h.Phone.Start(new App());
                LoginHistory Login(string user, string password) =>
                    new LoginHistory { Protocol = "HTTP", Server = "Host", Port = 8143, Site = "Main", UserName = user, Password = password };
                AppCache.Instance.SaveLoginHistories(Login("admin", "one"));
                // The sleeps space the saves apart in time, so the order of the entries is
                // distinct.
                Thread.Sleep(20);
                AppCache.Instance.SaveLoginHistories(Login("guard", "guard"));
                Thread.Sleep(20);
                // ADMIN matches admin apart from case and replaces it, so the list keeps two
                // entries: ADMIN first, with password "two", then guard.
                AppCache.Instance.SaveLoginHistories(Login("ADMIN", "two"));

                var histories = AppCache.Instance.LoginHistories;
                Assert.Equal(new[] { "ADMIN", "guard" }, histories.Select(l => l.UserName));
                Assert.Equal("two", histories[0].Password);
                // Entries that differ in port, 8143 and 8144, as well as in password, are not
                // equal.
                Assert.False(Login("admin", "x").Equals(new LoginHistory { Protocol = "HTTP", Server = "Host", Port = 8144, Site = "Main", UserName = "admin" }));
            }
        }

        [Fact]
        public void PagesAlertWhenTheServerCannotBeReached()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                // StopServer sets Server to null, so Dispose does not stop the server a second
                // time.
                h.StopServer();
                h.Open(new DoorListPage());
                // With the server stopped, the door list raises the unreachable host alert and
                // shows no rows.
                Assert.True(h.UntilAlert(Strings.Prompt_UnreachableHost));
                Assert.Contains("list, 0 rows", h.Screen);
                // The alert count is noted here so that only alerts raised by the card search are
                // checked next.
                var alerts = h.Phone.Alerts.Count;
                h.Open(new CardListPage());
                h.Do("type searchBar 1001");
                Assert.True(h.Until(() => h.Phone.Alerts.Skip(alerts).Any(a => a.Contains(Strings.Prompt_UnreachableHost))));
            }
        }
    }
}
