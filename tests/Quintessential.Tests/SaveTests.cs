/*
 * Checks the library, deck slots and campaign against the game's own Card Collection. xUnit builds
 * a new instance for each test, so each test reads the collection afresh and gets an empty
 * temporary home with no save files. Most tests write through the public save calls and then load
 * again to confirm the result persisted.
 */
using System;
using System.IO;
using System.Linq;
using QuintessentialLib;
using Xunit;

namespace Quintessential.Tests
{
    /// <summary>
    /// The save files: the library, the deck slots and the campaign.
    /// </summary>
    public class SaveTests : SaveFolderTest
    {
        /// <summary>
        /// The game's own Card Collection, read from its content source.
        /// </summary>
        private readonly CardCollection _collection = CardCreator.XnaSerializer.Deserialize<CardCollection>(CardCollectionSource);

        [Fact]
        public void FirstLoadWritesTheStarterLibraryAndADeckInSlotZero()
        {
            // With no save file present, Load writes the starter set: 31 cards, one copy of each,
            // plus a deck of 13 distinct cards in slot 0.
            Library library = Library.Load(_collection);
            library.FillCards(_collection);

            Assert.Equal(31, library.Cards.Count);
            Assert.All(library.CardNames.Values, count => Assert.Equal(1, count));
            Deck deck = Deck.Load(_collection, 0);
            Assert.Equal(13, deck.Cards.Count);
            Assert.Equal(13, deck.Cards.Select(c => c.Name).Distinct().Count());
            Assert.Null(Deck.Load(_collection, 1));
        }

        [Fact]
        public void LibraryAddsAndRemovesCopiesAndReadsBackWhatItSaved()
        {
            Library library = Library.Load(_collection);
            library.FillCards(_collection);
            Card orc = _collection.Cards["Orc"];

            library.AddCard(orc);
            Assert.Equal(2, library.CardNames["Orc"]);
            Assert.Equal(2, library.Cards.Count(c => c == orc));
            // The card list stays sorted by name after an add, so the extra Orc sits beside the
            // first one.
            Assert.Equal(library.Cards.OrderBy(c => c.Name).ToList(), library.Cards);

            library.RemoveCard("Imp");
            Assert.False(library.CardNames.ContainsKey("Imp"));
            Assert.DoesNotContain(library.Cards, c => c.Name == "Imp");
            // Removing a name that is no longer held must not throw.
            library.RemoveCard("Imp");

            library.Save();
            Library loaded = Library.Load(_collection);
            // The counts are compared sorted by key, because the loaded dictionary may enumerate
            // its entries in another order.
            Assert.Equal(library.CardNames.OrderBy(e => e.Key), loaded.CardNames.OrderBy(e => e.Key));
        }

        [Fact]
        public void AnUnreadableLibraryIsWrittenAnewFromTheStarterSet()
        {
            Directory.CreateDirectory(Saves);
            // These few bytes are not a library Load can read, so Load must fall back to the
            // starter set of 31 names.
            File.WriteAllBytes(Path.Combine(Saves, "library.lib"), new byte[] { 9, 0, 0, 0, 1 });

            Library library = Library.Load(_collection);

            Assert.Equal(31, library.CardNames.Count);
        }

        [Fact]
        public void ALibraryThatCannotBeWrittenFailsToLoad()
        {
            // A folder where the file should be can be neither read nor written.
            Directory.CreateDirectory(Path.Combine(Saves, "library.lib"));

            // In this case the exception escapes Load instead of triggering a fall back to the
            // starter set.
            Assert.Throws<UnauthorizedAccessException>(() => Library.Load(_collection));
        }

        [Fact]
        public void DeckSlotsKeepTheirCardsInOrder()
        {
            Directory.CreateDirectory(Saves);
            var cards = _collection.Cards.Values.Take(13).ToList();

            // Load maps the names back to the collection's own Card objects, so the cards compare
            // equal in their saved order. Slot 6 was never written, so it loads as null.
            new Deck(cards).Save(7);

            Assert.Equal(cards, Deck.Load(_collection, 7).Cards);
            Assert.Null(Deck.Load(_collection, 6));
        }

        [Fact]
        public void UnlockOpensTheNextOpponentOnlyAfterAWinOverTheOneBeforeIt()
        {
            Campaign campaign = Campaign.Read();
            Assert.Equal(32, campaign.Characters.Count);
            Assert.Equal(1, campaign.Characters.Count(c => !c.Locked));

            // Unlock(i) opens only character i + 1, so Unlock(5) leaves character 1 locked. The
            // new Read proves the change was saved.
            campaign.Unlock(5);
            Assert.True(campaign.Characters[1].Locked);
            campaign.Unlock(0);
            Assert.False(campaign.Characters[1].Locked);
            Assert.True(campaign.Characters[2].Locked);

            Assert.False(Campaign.Read().Characters[1].Locked);
        }
    }
}
