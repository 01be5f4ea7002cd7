/*
 * Drives the phone through a card's event history, the areas list with the people in each area,
 * and the person search that finds where a card holder is. Each test builds its own Harness and
 * logs in past the licence check. It then opens a page directly or from the main menu, types
 * commands, and checks the title and the rendered screen text against the server's seeded data.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Pages;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// A card's history, who is in which area, and where a person is.
    /// </summary>
    public class AreaAndHistoryTests
    {
        [Fact]
        public void CardHistoryShowsTheCardsRecentEventsAndFilters()
        {
            // The using block stops the server and deletes the settings file even when an assert
            // fails.
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // Searching for 1001 puts that holder at row 0, and btnHistory on its edit page
                // opens the history, titled with the card number.
                h.Do("type searchBar 1001", "select listView 0", "tap btnHistory");
                Assert.Equal("1001: Card History", h.Title);
                // three events in the last five days; the one from two weeks ago is left out
                Assert.Contains("list, 3 rows", h.Screen);
                Assert.Contains("Access denied", h.Screen);
                // The filter narrows the three events to the two that match "access g".
                h.Do("type searchBar access g");
                Assert.Contains("list, 2 rows", h.Screen);
            }
        }

        [Fact]
        public void AreasListAllAndShowWhoIsInAnArea()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                // The menu buttons appear only once imgButton is tapped, and Buttons[6] leads to
                // the areas list.
                h.Do("tap imgButton", "tap Buttons[6]");
                Assert.Equal("Areas", h.Title);
                Assert.Contains("[3] All", h.Screen);
                // Row 1 is Office and row 3 is the All entry.
                h.Do("select listView 1");
                Assert.Equal("Area: Office", h.Title);
                Assert.Contains("list, 2 rows", h.Screen);
                Assert.Contains("Carol | 1003 | Smithers | Carol badge | Office", h.Screen);
                // Back returns to the areas list, where All lists three people, one more than
                // Office.
                h.Do("back", "select listView 3");
                Assert.Contains("list, 3 rows", h.Screen);
            }
        }

        [Fact]
        public void PersonLocationByCardNumberAndByName()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new AreaListPage());
                // The first toolbar item on the areas page opens the person search.
                h.Do("tool 0");
                Assert.Equal("Person Search", h.Title);
                h.Do("type searchBar 1002", "select listView 0");
                Assert.Equal("Card 1002 Location", h.Title);
                Assert.Contains("Bob | 1002 | Jones | Bob badge | Lobby", h.Screen);
                // Search type 2 switches the search from card number to last name, so "smithers"
                // finds Carol, and the location title then shows her full name instead of a card
                // number.
                h.Do("back", "pick dropSearchType 2", "type searchBar smithers", "select listView 0");
                Assert.Equal("Carol Smithers Location", h.Title);
                Assert.Contains("| Office |", h.Screen);
            }
        }
    }
}
