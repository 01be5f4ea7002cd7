/*
 * Opens an input and an output from their lists and flips each one's switch twice, so the switch
 * is tested in both directions. After each flip the test waits for the status label to follow,
 * then reads the server's stored status.
 */
using NORLETO.Integra.Mobile.Pages;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// Inputs armed and disarmed, outputs switched on and off.
    /// </summary>
    public class InputOutputTests
    {
        [Fact]
        public void DisarmAndArmAnInputByItsSwitch()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new InputListPage());
                // Row 2 is shown red with an armed alarm. Row 0, the one switched below, starts
                // armed with its switch on.
                Assert.Contains("[2] (input_red) | Fire Door Contact | Armed Alarm", h.Screen);
                h.Do("select listView 0");
                Assert.Contains("btnSwitch: switch on", h.Screen);
                h.Do("toggle btnSwitch");
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: Disarmed Normal")));
                // The server stores 17 for the disarmed input and 1 once it is armed again.
                Assert.Equal(17, h.Get<int>("api/ip/status/Main/1"));
                h.Do("toggle btnSwitch");
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: Armed Normal")));
                Assert.Equal(1, h.Get<int>("api/ip/status/Main/1"));
            }
        }

        [Fact]
        public void TurnAnOutputOnAndOffByItsSwitch()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new OutputListPage());
                // Row 1 is already on, while row 0, used below, starts off.
                Assert.Contains("[1] (output_green) | Lobby Lights | On", h.Screen);
                h.Do("select listView 0");
                Assert.Contains("btnSwitch: switch off", h.Screen);
                h.Do("toggle btnSwitch");
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: On")));
                // On the server 1 is on and 0 is off, and the detail image turns green with the on
                // state.
                Assert.Equal(1, h.Get<int>("api/op/status/Main/1"));
                Assert.Contains("outputImage: image output_green", h.Screen);
                h.Do("toggle btnSwitch");
                Assert.True(h.Until(() => h.Screen.Contains("lblStatus: Off")));
                Assert.Equal(0, h.Get<int>("api/op/status/Main/1"));
            }
        }
    }
}
