/*
 * Walks the holiday and schedule pages from the main menu through listing, filtering, creating,
 * renaming and deleting an entry, and checks each save over the server's routes. The new entry
 * shows at list row 2 after the two seeded ones, so later steps reopen it by that row. Each save
 * or delete returns to the list, and the test waits for that by title before reading the server.
 */
using NORLETO.Integra.Mobile.Common;
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Pages;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// Holidays and schedules listed, filtered, created, updated and deleted.
    /// </summary>
    public class HolidayScheduleTests
    {
        [Fact]
        public void HolidaysListFilterCreateUpdateDelete()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Do("tap imgButton", "tap Buttons[4]");
                Assert.Equal("Main: Holidays", h.Title);
                // A holiday row shows its name and a start date written as weekday, month, day and
                // year.
                Assert.Contains("Christmas | Fri, Dec 25, 2026", h.Screen);
                // The filter "new" leaves one of the two holidays.
                h.Do("type searchBar new");
                Assert.Contains("list, 1 rows", h.Screen);

                // Start and end fall on the same day. The end time picker sets the time part of
                // the stored end, which reads back as 2027-03-28 23:00.
                h.Do("tool 0", "type txtDescription Easter", "date datePickerStart 2027-03-28", "date datePickerEnd 2027-03-28",
                     "time timePickerEnd 23:00", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Holidays"));
                var easter = h.Get<List<Holiday>>("api/hd/Main").Single(d => d.HolidayName == "Easter");
                Assert.Equal(new DateTime(2027, 3, 28, 23, 0, 0), easter.HolidayTimeEnd);

                h.Do("select listView 2", "type txtDescription Easter Sunday", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Holidays"));
                Assert.Equal("Easter Sunday", h.Get<List<Holiday>>("api/hd/Main").Single(d => d.HolidayNumber == easter.HolidayNumber).HolidayName);

                h.Do("select listView 2", "tap btnDelete");
                Assert.True(h.UntilTitle("Main: Holidays"));
                // Deleting Easter leaves the two holidays the list began with, on the server and
                // on screen alike.
                Assert.Equal(2, h.Get<List<Holiday>>("api/hd/Main").Count);
                Assert.Contains("list, 2 rows", h.Screen);
            }
        }

        [Fact]
        public void SchedulesListFilterCreateUpdateDelete()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                // Buttons[3] opens Schedules, while Buttons[4] opened Holidays above.
                h.Do("tap imgButton", "tap Buttons[3]");
                Assert.Equal("Main: Schedules", h.Title);
                Assert.Contains("list, 2 rows", h.Screen);
                h.Do("type searchBar night");
                // Night Shift's row carries the schedule_yellow icon, and the filter narrows two
                // rows to one.
                Assert.Contains("[0] (schedule_yellow) | Night Shift", h.Screen);

                // btnPeriod1 opens the first period's editor, whose controls are addressed with
                // the schPeriod1 prefix. The Saturday and Sunday switches are turned on.
                h.Do("tool 0", "type txtDescription Weekend", "tap btnPeriod1", "time schPeriod1.timePickerStart 09:00",
                     "time schPeriod1.timePickerEnd 13:30", "toggle schPeriod1.switchSat", "toggle schPeriod1.switchSun", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Schedules"));
                var weekend = h.Get<List<Schedule>>("api/sc/a/Main").Single(s => s.Name == "Weekend");
                // A saved schedule holds eight time zones even though only the first period was
                // edited, and the untouched second one has no days.
                Assert.Equal(8, weekend.TimeZones.Count);
                Assert.Equal(TimeZoneDay.None, weekend.TimeZones[1].Days);
                // Only the time of day of the first period's end is compared.
                Assert.Equal(new TimeSpan(13, 30, 0), weekend.TimeZones[0].EndTime.TimeOfDay);

                // the period shows what was saved, and a change to it is saved back
                h.Do("select listView 2", "tap btnPeriod1");
                var screen = h.Screen;
                Assert.Contains("schPeriod1.timePickerStart: time 09:00", screen);
                Assert.Contains("schPeriod1.switchSat: switch on", screen);
                Assert.Contains("schPeriod1.switchMon: switch off", screen);
                // The rename and the holiday toggle are saved together, and the stored days must
                // equal the combined flags asserted below.
                h.Do("type txtDescription Weekend Mornings", "toggle schPeriod1.switchHoliday", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Schedules"));
                var updated = h.Get<List<Schedule>>("api/sc/a/Main").Single(s => s.ID == weekend.ID);
                Assert.Equal("Weekend Mornings", updated.Name);
                Assert.Equal(0x41 | 0x80, (int)updated.TimeZones[0].Days);

                h.Do("select listView 2", "tap btnDelete");
                Assert.True(h.UntilTitle("Main: Schedules"));
                // This check reads api/sc/Main, not the api/sc/a route used above, and the deleted
                // ID must be absent from it.
                Assert.DoesNotContain(h.Get<List<Schedule>>("api/sc/Main"), s => s.ID == weekend.ID);
            }
        }
    }
}
