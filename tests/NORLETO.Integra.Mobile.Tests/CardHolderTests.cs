/*
 * Checks the main menu icons and the card holder pages: searching holders by number, first name or
 * last name, creating and updating a holder with its card, and listing and editing one holder's
 * cards. Each test logs in and drives the pages with typed commands. After each save it waits for
 * the title of the page the save returns to. It then reads the server's routes to confirm what was
 * stored.
 */
using NORLETO.Integra.Mobile.Core;
using NORLETO.Integra.Mobile.Entities;
using NORLETO.Integra.Mobile.Pages;
using Xunit;

namespace NORLETO.Integra.Mobile.Tests
{
    /// <summary>
    /// The main menu, card holder search, create and update, and a holder's cards.
    /// </summary>
    public class CardHolderTests
    {
        [Fact]
        public void MainMenuIconTogglesTheMenuAndEachIconOpensItsPage()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                // The menu starts closed, so no Buttons[...] entry is rendered until imgButton is
                // tapped.
                Assert.DoesNotContain("Buttons[", h.Screen);
                h.Do("tap imgButton");
                Assert.Contains("Buttons[6]: image smenu_muster (tap)", h.Screen);
                h.Do("tap Buttons[2]");
                Assert.Equal("Main: Doors", h.Title);
                h.Do("back");
                // the menu closes when the page is left
                Assert.DoesNotContain("Buttons[", h.Screen);
                // The menu has to be opened again because leaving the page closed it; Buttons[5]
                // leads to Card Holders.
                h.Do("tap imgButton", "tap Buttons[5]");
                Assert.Equal("Main: Card Holders", h.Title);
            }
        }

        [Fact]
        public void SearchByNumberFirstAndLastNameAndOpenTheHolder()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // The number search for "100" matches all three seeded holders.
                h.Do("type searchBar 100");
                Assert.Contains("list, 3 rows", h.Screen);
                // Search type 1 searches first names and type 2 last names: "al" finds only Alice,
                // and "smith" finds both Smith and Smithers.
                h.Do("pick dropSearchType 1", "type searchBar al");
                Assert.Contains("[0] 1001: Alice Smith", h.Screen);
                h.Do("pick dropSearchType 2", "type searchBar smith");
                Assert.Contains("list, 2 rows", h.Screen);
                Assert.Contains("[1] 1003: Carol Smithers", h.Screen);
                h.Do("select listView 1");
                // The mode label separates editing an existing holder from creating one, so
                // opening a holder from the list must show the edit text.
                Assert.Equal(Strings.EditCardHolder, ((Xamarin.Forms.Label)h.Phone.CurrentPage.FindByName("lblMode")).Text);
                Assert.Contains("txtFirstName: entry \"Carol\"", h.Screen);
                Assert.Contains("dropAccessLevel: picker [Lobby Only]", h.Screen);
            }
        }

        [Fact]
        public void CreateAHolderWithItsCard()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // Toolbar item 0 opens an empty holder form. The picker index and the stored value
                // can differ: access level index 1 is stored as 2, while status index 1 is stored
                // as 1, as the asserts below read them.
                h.Do("tool 0", "type txtCardNumber 3003", "type txtFirstName Eve", "type txtLastName Stone",
                     "pick dropAccessLevel 1", "pick dropStatus 1", "tap btnDownload");
                // UntilTitle pumps the phone until the holder list is current again, or until the
                // 15 second default runs out.
                Assert.True(h.UntilTitle("Main: Card Holders"));
                // The by-number route returns a list, so Assert.Single also proves that exactly
                // one holder was created for 3003.
                var created = Assert.Single(h.Get<List<CardHolder>>("api/ch/Main/3003"));
                Assert.Equal("Eve Stone", created.Name);
                Assert.Equal(2, created.Cards[0].AccessLevel);
                Assert.Equal(1, created.Cards[0].Status);
            }
        }

        [Fact]
        public void UpdateAHolderFoundBySearch()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // The holder opened from search is saved with only its first name changed, which
                // updates it in place.
                h.Do("type searchBar 1001", "select listView 0", "type txtFirstName Alicia", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Card Holders"));
                Assert.Equal("Alicia", h.Get<List<CardHolder>>("api/ch/Main/1001")[0].Firstname);
            }
        }

        [Fact]
        public void ListFilterAndEditAHoldersCard()
        {
            using (var h = new Harness())
            {
                h.LoginBehindCheck();
                h.Open(new CardListPage());
                // btnShowCards on the holder's edit page opens that holder's cards, titled with
                // the site and the holder's full name.
                h.Do("type searchBar 1002", "select listView 0", "tap btnShowCards");
                Assert.Equal("Main: Bob Jones Cards", h.Title);
                Assert.Contains("list, 2 rows", h.Screen);
                // Of Bob's two cards, only the spare one matches "bob s".
                h.Do("type searchBar bob s");
                Assert.Contains("[0] Bob spare | 2002", h.Screen);
                h.Do("select listView 0", "type txtCardName Bob backup", "date datePickerExpiryDate 2031-06-30",
                     "pick dropAccessLevel 0", "pick dropStatus 5", "tap btnDownload");
                Assert.True(h.UntilTitle("Main: Bob Jones Cards"));
                // The cards route takes the holder's id, 2. Because Bob holds two cards, the
                // edited card is picked out by its number.
                var card = h.Get<List<Card>>("api/c/Main/2").Single(c => c.CardNumber == "2002");
                Assert.Equal("Bob backup", card.CardName);
                Assert.Equal(new DateTime(2031, 6, 30), card.ExpiryDate);
                Assert.Equal(1, card.AccessLevel);
                Assert.Equal((int)CardStatus.Lost, card.Status);
            }
        }
    }
}
