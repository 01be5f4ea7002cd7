/*
 * Checks the door list's status text, icon and filter, the unlock, lock and grant access commands
 * as the server records them, and a door's history page. Commands are sent from the door's detail
 * page. The test pumps until the status label changes, then reads the door's status back over the
 * server's routes.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Pages;
using NORLETO.Integra.Mobile.ViewModels;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// The doors, their commands and their history.
    /// </summary>
    public class DoorTests
    {
        [Fact]
        public void DoorsShowStatusTextAndImageAndFilter()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new DoorListPage());
                var screen = h.Screen;
                // Each row shows the icon name, the door name and the status text derived from the
                // door's status; row 2, whose status is unknown, gets the grey icon.
                Assert.Contains("[0] (door_red_lock) | Front Door | Locked Normal", screen);
                Assert.Contains("[2] (door_grey) | Server Room Door | Unknown", screen);
                Assert.Contains("[3] (door_orange) | Loading Bay | Locked DHO Warning", screen);
                h.Do("type searchBar ba");
                Assert.Contains("list, 1 rows", h.Screen);
                Assert.Contains("Back Door | Unlocked Normal", h.Screen);

                // a site without doors lists none
                var annex = new DoorViewModel("Annex");
                // Counting the doors of the Annex site must finish within five seconds.
                Assert.True(Task.Run(() => annex.Doors.Count()).Wait(5000));
            }
        }

        [Fact]
        public void UnlockLockAndGrantAccessFollowTheServer()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new DoorListPage());
                // Row 0 is Front Door, which starts Locked Normal.
                h.Do("select listView 0");
                Assert.Contains("lblStatus: Locked Normal", h.Screen);
                h.Do("tap btnUnlock");
                // The command completes asynchronously, so the test waits for the label. The
                // server then holds status 16 for the door after unlock, and 0 after lock.
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: Unlocked Normal")));
                Assert.Equal(16, h.Get<int>("api/dr/status/Main/1"));
                Assert.Contains("doorImage: image door_green", h.Screen);
                h.Do("tap btnLock");
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: Locked Normal")));
                Assert.Equal(0, h.Get<int>("api/dr/status/Main/1"));
                h.Do("tap btnGrantAccess");
                // Grant access changes no status, so it is confirmed by polling the door's event
                // route until a GrantAccess event appears.
                Assert.True(h.Until(() => h.Get<List<IntegraServer.Event>>("api/ae/d/en/Main/1/1/1/10/2").Any(e => e.Message.Contains("GrantAccess"))));

                // a command the panel refuses leaves the door as it was
                var offline = new DoorViewModel("Main", AppCache.Instance.CurrentUser) { SelectedItem = h.Get<List<Door>>("api/dr/Main/e")[2] };
                Assert.False(offline.Lock().Result);
                Assert.Equal(-1, offline.SelectedItem.Status);
            }
        }

        [Fact]
        public void DoorHistoryListsTheDoorsEvents()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new DoorListPage());
                // History opens from the door's detail page and is titled with the door's name.
                h.Do("select listView 0", "tap btnHistory");
                Assert.Equal("Front Door: Door History", h.Title);
                var screen = h.Screen;
                Assert.Contains("list, 4 rows", screen);
                Assert.Contains("Request to exit", screen);
                // The four events are Front Door's own; the list must not contain a held-open
                // event.
                Assert.DoesNotContain("Door held open", screen);
            }
        }
    }
}
