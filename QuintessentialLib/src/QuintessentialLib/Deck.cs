/*
 * Holds a 13-card hand as a queue and moves it between a Library, a shuffled order and one of ten
 * binary slot files under the user's application-data folder. FromLibrary draws its cards out of a
 * Library's expanded list. Save writes each card's name followed by -1, and Load reads back
 * exactly 13 of those pairs, resolving each name through a CardCollection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quintessential;

namespace QuintessentialLib
{
	public class Deck
	{
		/// <summary>
		/// Takes only the first 13 entries; a shorter list throws and any extra entries are
		/// ignored.
		/// </summary>
		public Deck(List<Card> cards)
		{
			for (int i = 0; i < 13; i++)
			{
				Cards.Enqueue(cards[i]);
			}
		}
		public Deck() { }
		/// <summary>
		/// Draws without replacement: each pick is removed from library.Cards, so the caller's
		/// library shrinks by 13 and must hold at least 13 cards.
		/// </summary>
		public static Deck FromLibrary(Library library)
		{
			Deck deck = new Deck();
			for (int i = 0; i < 13; i++)
			{
				int random = Random.Next(library.Cards.Count);
				deck.Cards.Enqueue(library.Cards[random]);
				library.Cards.RemoveAt(random);
			}

			return deck;
		}

		/// <summary>
		/// Slot must be 0 to 9. The folder is not created here; Library.Save creates it.
		/// </summary>
		public void Save(int slot)
		{
			string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "/Quintessential/";

			using (Stream file = new FileStream(path + _slots[slot], FileMode.Create, FileAccess.Write))
			using (BinaryWriter writer = new BinaryWriter(file))
			{
				
				foreach (Card card in Cards)
				{
					writer.Write(card.Name);
					writer.Write(-1);
				}
			}
		}
		/// <summary>
		/// Returns null when the slot file is absent; a file with fewer than 13 pairs makes the
		/// reader throw at end of stream.
		/// </summary>
		public static Deck Load(CardCollection cardCollection, int slot)
		{
			Deck deck = new Deck();
			string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "/Quintessential/";
			path += _slots[slot];

			if (!File.Exists(path))
			{
				return null;
			}
			using (Stream file = new FileStream(path, FileMode.Open, FileAccess.Read))
			using (BinaryReader reader = new BinaryReader(file))
			{
				for (int i = 0; i < 13; i++)
				{
					string cardName = reader.ReadString();
					reader.ReadInt32();
					Card card = cardCollection.Cards[cardName];
					deck.Cards.Enqueue(card);
				}
			}

			return deck;
		}
		internal void Shuffle()
		{
			List<Card> cards = Cards.ToList();

			// Swaps each position with itself or a later one, so every order is equally likely.
			for (int i = 0; i < 13; i++)
			{
				int right = Random.Next(i,13);
				Card tempCard = cards[i];
				cards[i]  = cards[right];
				cards[right] = tempCard;
			}
			Cards.Clear();
			foreach(Card card in cards)
			{
				Cards.Enqueue(card);
			}
		}

		private static readonly Random Random = new Random();
		public Queue<Card> Cards { get; private set; } = new Queue<Card>();

		private static readonly string[] _slots = { "slot0.deck", "slot1.deck",
					"slot2.deck", "slot3.deck","slot4.deck","slot5.deck",
					"slot6.deck", "slot7.deck", "slot8.deck", "slot9.deck" };

	}
}
