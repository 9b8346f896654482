/*
 * Plays the naming page to its end to reach the rewards page, then drags ship parts with TestHost
 * commands. It checks their positions, the sounds, and the ShipProgress0 and SetFinished0 prefs.
 * DragFrom turns a centre-origin page position into a drag command that always ends at the same
 * screen point on the ship. One test plays the activity twice to show a replay earns nothing. The
 * other starts with ShipProgress0 at 6, so dragging Parts[6] finishes the set.
 */
using System.Globalization;
using example;
using letters.Scripts.Pages;
using UnityEngine;
using Xunit;

namespace tests
{
    public class RewardsTests
    {
        private static RewardsPage Page
        {
            get { return (RewardsPage)Scene.Pages["RewardsPage"]; }
        }

        // Naming played through its three letters, which opens the rewards page.
        private static void PlayNaming(TestHost game)
        {
            // wait 10 lets the page start. Each swipe of Handle by -100 and 4 s wait covers one
            // letter, and the last 2 s let the rewards page open.
            game.Do("open NamingPage", "wait 10");
            for (var i = 0; i < 3; i++)
            {
                game.Do("swipe Handle -100", "wait 4");
            }
            game.Do("wait 2");
        }

        // A finger from a place on the page (centre origin) up onto the ship.
        private static string DragFrom(Vector3 place)
        {
            // Adding 1024 and 768 moves from the centre origin to screen coordinates; for example,
            // a part at (-200, 100) gives "drag 824 868 1024 1100". InvariantCulture keeps the
            // decimal point the same in every culture.
            return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 1024 1100", place.x + 1024, place.y + 768);
        }

        [Fact]
        public void ANewActivityEarnsThePartThatADragPlacesAndAReplayEarnsNone()
        {
            var game = new TestHost();
            PlayNaming(game);
            var parts = Page.RewardParts.Parts;
            Assert.True(game.Saw("sound: Acts/RewardsPage/workshop_intro"));
            Assert.Equal(parts[0].StartPosition, parts[0].transform.localPosition);
            // Only the first part is offered; the second stays hidden.
            Assert.False(parts[1].gameObject.activeSelf);

            // A drag that starts beside the part leaves it.
            game.Do(DragFrom(parts[0].StartPosition + new Vector3(300, 0)));
            Assert.Equal(parts[0].StartPosition, parts[0].transform.localPosition);
            game.Do(DragFrom(parts[0].StartPosition));
            Assert.Equal(parts[0].EndPosition, parts[0].transform.localPosition);
            Assert.True(game.Saw("sound: Acts/RewardsPage/Effects/boat_part_install"));
            // ShipProgress0 counts the parts placed.
            Assert.Equal(1, PlayerPrefs.GetInt("ShipProgress0"));

            game.Do("tap HomeButton", "wait 2");
            Assert.True(game.Saw("page: StartMenuPage"));
            // The second run plays the same-activity sound, keeps the placed part at its end,
            // offers no new part, and leaves the count at 1.
            PlayNaming(game);
            Assert.True(game.Saw("sound: Acts/RewardsPage/WorkShopSameActivity"));
            Assert.Equal(parts[0].EndPosition, parts[0].transform.localPosition);
            Assert.False(parts[1].gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("ShipProgress0"));
            game.NoErrors();
        }

        [Fact]
        public void TheLastPartFinishesTheSetAndTheShipSwimsToItsBerth()
        {
            // The callback sets ShipProgress0 before the game starts, so Parts[6] is the part
            // offered.
            var game = new TestHost(() => PlayerPrefs.SetInt("ShipProgress0", 6));
            PlayNaming(game);
            var part = Page.RewardParts.Parts[6];
            game.Do(DragFrom(part.StartPosition));
            Assert.Equal(1, PlayerPrefs.GetInt("SetFinished0"));
            Assert.True(game.Saw("sound: Acts/RewardsMenu/pier"));
            // Just after the last part the ship is moving: its x is at or past its start and still
            // short of its end.
            Assert.InRange(Page.Ship.transform.localPosition.x, Page.Ship.StartPosition.x, Page.Ship.EndPosition.x - 1);
            game.Do("wait 5");
            Assert.Equal(Page.Ship.EndPosition, Page.Ship.transform.localPosition);

            // Left, the ship goes; opened on the finished set, it waits at its berth, with no parts.
            game.Do("tap HomeButton", "wait 2");
            // The ship's child count is 0 after leaving and 1 after reopening on the finished set,
            // while the last part stays hidden.
            Assert.Equal(0, Page.Ship.transform.childCount);
            game.Do("open RewardsPage", "wait 2");
            Assert.Equal(1, Page.Ship.transform.childCount);
            Assert.Equal(Page.Ship.EndPosition, Page.Ship.transform.localPosition);
            Assert.False(part.gameObject.activeSelf);
            game.NoErrors();
        }
    }
}
