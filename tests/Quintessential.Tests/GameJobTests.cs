/*
 * Integration tests that start the real game and walk each main-menu job screen by screen,
 * checking after each step which screen is enabled. They use the GameTest base's Game, Click,
 * Input, Time, Manager and Saves: keys and clicks are fed in, then the screen under test gets a
 * direct Update. Coordinates are window pixels at the default 1920x1080 resolution, where they
 * match the layout. Saved files are checked by reading them back through Library, Deck and
 * Campaign.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixvelia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuintessentialLib;
using Xunit;

namespace Quintessential.Tests
{
    /// <summary>
    /// Each job from the main menu, through the screens as Game1 joins them.
    /// </summary>
    public class GameJobTests : GameTest
    {
        /// <summary>
        /// Clicks the menu entry: Campaign, Random, Deck Builder, Options, Exit.
        /// </summary>
        private void Menu(int entry)
        {
            // Mirrors MenuComponent's button height of two text lines and its 10-pixel gap so the
            // click lands mid-row; with a line spacing of 30, entry 2 is clicked at y 360 + 2 * 70
            // + 30 = 530.
            int height = Game.Content.Load<SpriteFont>("Fonts/gamefont").LineSpacing * 2;
            Click(Game.MainMenuState, 1600, 360 + entry * (height + 10) + height / 2);
        }

        /// <summary>
        /// GamePlayState keeps its board in a private field, so the tests reach it by reflection.
        /// </summary>
        private Board Board => (Board)typeof(GameStates.GamePlayState)
            .GetField("_board", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.GamePlayState);

        [Fact]
        public void FirstStartWritesTheSavesAndTheNextStartReadsThemBack()
        {
            // The first frame leaves the main menu up and writes the three save files.
            Assert.True(Game.MainMenuState.Enabled);
            foreach (var file in new[] { "library.lib", "slot0.deck", "campaign.lib" })
                Assert.True(File.Exists(Path.Combine(Saves, file)), file);
            Assert.Equal(31, Game1.Library.Cards.Count);
            Assert.False(Game.CampaignState.Campaign.Characters[0].Locked);

            Game1.Library.AddCard(Game1.CardCollection.Cards["Orc"]);
            Game1.Library.Save();
            Game.CampaignState.Campaign.Unlock(0);
            // Disposing the first game lets a second one start on the same save folder; Library is
            // static on Game1, so the count checked next is whatever the new game's first frame
            // left there.
            Game.Dispose();
            using (var again = new Game1())
            {
                again.RunOneFrame();
                Assert.Equal(32, Game1.Library.Cards.Count);
                // Unlock(0) opened the opponent after the first, and the reloaded campaign also
                // gives that opponent its texture.
                Assert.False(again.CampaignState.Campaign.Characters[1].Locked);
                Assert.NotNull(again.CampaignState.Campaign.Characters[1].Texture);
            }
        }

        [Fact]
        public void ContentHoldsTheStarterCardsAndALibraryForEveryOpponent()
        {
            // A separate ContentManager over the Content folder reads the built assets directly,
            // apart from the game's own.
            var content = new ContentManager(Game.Services, "Content");
            var collection = content.Load<CardCollection>("Cards/Card Collection");
            Assert.Equal(31, collection.Cards.Count);
            // Every edge of every card must lie between 1 and 10.
            Assert.All(collection.Cards.Values, c => Assert.All(c.Values, v => Assert.InRange(v, 1, 10)));

            var campaign = content.Load<Campaign>("Campaign");
            // Names and texture names must match, in order, the campaign that Campaign.Read
            // returns.
            Assert.Equal(Campaign.Read().Characters.Select(c => (c.Name, c.TextureName)),
                campaign.Characters.Select(c => (c.Name, c.TextureName)));
            foreach (var character in campaign.Characters)
            {
                // Each opponent's library is stored under its texture name and must fill to at
                // least 13 cards, the deck size the deck builder test caps at.
                var library = content.Load<Library>("Cards/" + character.TextureName);
                library.FillCards(collection);
                Assert.True(library.Cards.Count >= 13, character.TextureName);
            }
        }

        [Fact]
        public void CampaignWinUnlocksTheNextOpponentAndGivesAPrize()
        {
            Menu(0);
            Assert.True(Game.LoadDeckState.Enabled);
            // Key 0 picks save slot 0, which the first start wrote.
            Input.Key(Keys.D0);
            Game.LoadDeckState.Update(Time);
            Assert.True(Game.CampaignState.Enabled);

            // A locked opponent cannot be picked.
            Click(Game.CampaignState, 380, 120);
            Assert.True(Game.CampaignState.Enabled);
            // The first opponent, unlocked from the start.
            Click(Game.CampaignState, 150, 120);
            Assert.True(Game.GamePlayState.Enabled);
            Assert.True(Game.GamePlayState.IsCampaign);

            // Owning every cell ends the match on the next update as a player win.
            foreach (Cell cell in Board.Cells)
                cell.Owner = Owner.Player;
            Game.GamePlayState.Update(Time);
            Assert.True(Game.GameOverState.Enabled);
            Assert.Equal(Winner.Player, Game.GameOverState.Winner);
            // The unlock is already on disk by the time the game-over screen appears.
            Assert.False(Campaign.Read().Characters[1].Locked);

            // A click at the screen centre leaves the game-over screen, and after a campaign win
            // it leads to the prize pick.
            Click(Game.GameOverState, 960, 540);
            Assert.True(Game.SelectCardState.Enabled);
            string prize = Game.SelectCardState.Library.Cards[0].Name;
            Click(Game.SelectCardState, 462, 190);
            Assert.True(Game.MainMenuState.Enabled);
            // Reading the library from disk shows the prize stored as a second copy of its name.
            Assert.Equal(2, Library.Load(Game1.CardCollection).CardNames[prize]);
        }

        [Fact]
        public void AnEmptySlotCannotBePickedAndEscapeLeavesTheOpponentGrid()
        {
            Menu(0);
            // Slot 4 is empty after a first start, so the load screen is still up after both the
            // key and the click.
            Input.Key(Keys.D4);
            Game.LoadDeckState.Update(Time);
            Click(Game.LoadDeckState, 400, 520);
            Assert.True(Game.LoadDeckState.Enabled);

            Input.Key(Keys.D0);
            Game.LoadDeckState.Update(Time);
            // Escape on the opponent grid goes back to the main menu without starting a match.
            Input.Key(Keys.Escape);
            Game.CampaignState.Update(Time);
            Assert.True(Game.MainMenuState.Enabled);
            Assert.False(Game.GamePlayState.Visible);
        }

        [Fact]
        public void PrizePagesStopAtTheLastPageThatHoldsCards()
        {
            var prizes = new Library();
            // Ten prize cards, enough for two pages.
            foreach (string name in Game1.CardCollection.Cards.Keys.Take(10))
                prizes.AddCardName(name);
            prizes.FillCards(Game1.CardCollection);
            Game.SelectCardState.Library = prizes;
            Manager.PushState(Game.SelectCardState);

            // Three presses of Right try to page past the last page.
            for (int i = 0; i < 3; i++)
            {
                Input.Key(Keys.Right);
                Game.SelectCardState.Update(Time);
            }
            Click(Game.SelectCardState, 462, 190);

            // The first slot on the second page holds card 5, so paging stopped there and did not
            // run onto an empty page.
            Assert.Equal(2, Game1.Library.CardNames[prizes.Cards[5].Name]);
        }

        [Fact]
        public void RandomMatchFacesAnUnlockedOpponentAndALossGivesNoPrize()
        {
            Menu(1);
            // A random match skips the opponent grid and goes straight to play against opponent 0,
            // unlocked from the start.
            Input.Key(Keys.D0);
            Game.LoadDeckState.Update(Time);
            Assert.True(Game.GamePlayState.Enabled);
            Assert.False(Game.GamePlayState.IsCampaign);
            Assert.Equal(0, Game.GamePlayState.Character);

            // An all-computer board makes a loss, after which the game-over click returns to the
            // main menu with no prize screen.
            foreach (Cell cell in Board.Cells)
                cell.Owner = Owner.AI;
            Game.GamePlayState.Update(Time);
            Assert.Equal(Winner.AI, Game.GameOverState.Winner);
            Click(Game.GameOverState, 960, 540);
            Assert.True(Game.MainMenuState.Enabled);
            Assert.False(Game.SelectCardState.Enabled);
        }

        [Fact]
        public void MatchTakesTheDraggedCardAndTheComputerAnswers()
        {
            Menu(1);
            // Picks save slot 0 with the mouse rather than a key.
            Click(Game.LoadDeckState, 400, 120);
            Card card = Board.PlayerHand.Cards[2];

            // Presses hand slot 2 (y 110 + 2 * 210 = 530) and releases over column 0, row 0 at
            // (350 + 112, 20 + 90).
            Input.Press(1787, 530);
            Game.GamePlayState.Update(Time);
            Input.Release(462, 110);
            Game.GamePlayState.Update(Time);
            Assert.Same(card, Board.Cells[0, 0].Card);
            Assert.Equal(Owner.Player, Board.Cells[0, 0].Owner);

            var second = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.1));
            // The pointer is moved off before the 1.1 s updates let the computer play.
            Input.Hover(0, 0);
            Game.GamePlayState.Update(second);
            Game.GamePlayState.Update(second);
            Assert.Equal(2, Board.Cells.Cast<Cell>().Count(c => c.Card != null));
            Assert.Contains(Board.Cells.Cast<Cell>(), c => c.Owner == Owner.AI && c != Board.Cells[0, 0]);
            Assert.Equal(7, Board.AIDeck.Cards.Count);
        }

        [Fact]
        public void DeckBuilderMovesCardsSavesAFullDeckAndGivesItBackOnLeaving()
        {
            Menu(2);
            var builder = Game.DeckBuilderState;
            Assert.True(builder.Enabled);
            // Library plus deck is later compared against this sorted list of names, to show no
            // card is lost or duplicated.
            var names = Game1.Library.Cards.Select(c => c.Name).OrderBy(n => n).ToList();

            // A click at y 950 moves a library card into the deck, and one at y 110 moves it back.
            Click(builder, 462, 950);
            Assert.Single(builder.Deck);
            Assert.Equal(30, Game1.Library.Cards.Count);
            Click(builder, 462, 110);
            Assert.Empty(builder.Deck);
            Assert.Equal(31, Game1.Library.Cards.Count);

            // Fourteen clicks leave 13 cards, so the deck stops taking cards at 13.
            for (int i = 0; i < 14; i++)
                Click(builder, 462, 950);
            Assert.Equal(13, builder.Deck.Count);
            // F1 opens the save screen, and key 3 saves to slot 3 and returns to the builder.
            Input.Key(Keys.F1);
            builder.Update(Time);
            Assert.True(Game.SaveDeckState.Enabled);
            Input.Key(Keys.D3);
            Game.SaveDeckState.Update(Time);
            Assert.True(builder.Enabled);
            Assert.Equal(builder.Deck, Deck.Load(Game1.CardCollection, 3).Cards);

            // F2 opens the load screen, and key 0 loads slot 0 into the builder.
            Input.Key(Keys.F2);
            builder.Update(Time);
            Input.Key(Keys.D0);
            Game.LoadDeckState.Update(Time);
            Assert.True(builder.Enabled);
            Assert.Equal(Deck.Load(Game1.CardCollection, 0).Cards, builder.Deck);
            // The editor's old deck went back to the library; the loaded one came out of it.
            Assert.Equal(names, Game1.Library.Cards.Concat(builder.Deck).Select(c => c.Name).OrderBy(n => n));

            // Leaving with Escape returns to the main menu and empties the builder's deck.
            Input.Key(Keys.Escape);
            builder.Update(Time);
            Assert.True(Game.MainMenuState.Enabled);
            Assert.Empty(builder.Deck);
        }

        [Fact]
        public void SaveSlotRowsFollowTheMouseAtAnyScale()
        {
            Point resolution = Settings.Resolution;
            // At 960x540 Settings.Scale is (0.5, 0.5), so layout rectangles halve on screen while
            // the click stays in window pixels.
            Settings.Resolution = new Point(960, 540);
            try
            {
                Game.SaveDeckState.Deck = Deck.Load(Game1.CardCollection, 0);
                Manager.PushState(Game.SaveDeckState);
                // Row 3 spans y 380 to 460 in unscaled space, so 190 to 230 at half scale.
                Click(Game.SaveDeckState, 200, 210);
                Assert.NotNull(Deck.Load(Game1.CardCollection, 3));
            }
            finally
            {
                // Settings is static and shared by every test, so the resolution is put back even
                // when an assertion throws.
                Settings.Resolution = resolution;
            }
        }

        [Fact]
        public void AThirdCopyShowsTheMessageBoxAndItsButtonClosesIt()
        {
            Menu(2);
            // Each click at y 950 is expected to take this card; with two more copies added, the
            // third click asks for a third copy.
            Card vampire = Game1.CardCollection.Cards["Ancient Vampire"];
            Game1.Library.AddCard(vampire);
            Game1.Library.AddCard(vampire);
            for (int i = 0; i < 3; i++)
                Click(Game.DeckBuilderState, 462, 950);

            // The deck refuses the third copy and pushes a message naming the limit of two, while
            // the builder stays drawn beneath it.
            Assert.Equal(2, Game.DeckBuilderState.Deck.Count);
            Assert.True(Game.MessageState.Enabled);
            Assert.True(Game.DeckBuilderState.Visible);
            Assert.Contains("two", Game.MessageState.Message);

            // Clicking the message box's button at (960, 640) closes it and returns to the
            // builder.
            Click(Game.MessageState, 960, 640);
            Assert.True(Game.DeckBuilderState.Enabled);
        }

        [Fact]
        public void OptionsOpensItsScreen()
        {
            // Opening a screen pushes it on top, and StateManager hides the menu below it, which
            // stops the menu's updates.
            Menu(3);
            Assert.True(Game.OptionsState.Enabled && Game.OptionsState.Visible);
            Assert.False(Game.MainMenuState.Enabled);
        }
    }
}
