/*
 * Keeps a player's collection in two forms: a name-to-count map that is saved to library.lib, and
 * an expanded list of Card objects sorted by name that FillCards rebuilds from the map. AddCard
 * and RemoveCard change both forms together, while AddCardName touches only the map. Load reads
 * the count-prefixed name and count pairs that Save writes. When the file is missing or
 * unreadable, Load writes a default library, reloads it and saves a deck drawn from it to slot 0.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework.Content;
using Quintessential;

namespace QuintessentialLib
{
	public class Library
	{
		private readonly Random _random = new Random();
		/// <summary>
		/// Lets the XNA content pipeline serialize this private map under the element name
		/// CardNames.
		/// </summary>
		[ContentSerializer(ElementName = "CardNames")]
		private readonly Dictionary<string, int> _library = new Dictionary<string, int>();
		public List<Card> Cards { get; private set; } = new List<Card>();
		public Dictionary<string, int> CardNames => _library;
		
		/// <summary>
		/// Each name is repeated by its count, so {Orc: 2} adds two Orc entries; the list is then
		/// re-sorted by name.
		/// </summary>
		public void FillCards(CardCollection collection)
		{
			Cards.Clear();

			foreach (var entry in _library.Keys)
			{
				for (int i = 0; i < _library[entry]; i++)
				{
					Cards.Add(collection.Cards[entry]);
				}
			}
			Cards = Cards.OrderBy(x => x.Name).ToList();
		}

		/// <summary>
		/// Changes only the counts; call FillCards afterwards for Cards to match.
		/// </summary>
		public void AddCardName(string name)
		{
			if (_library.ContainsKey(name))
			{
				_library[name]++;
			}
			else
			{
				_library.Add(name, 1);
			}
		}
		public void AddCard(Card card)
		{
			if (_library.ContainsKey(card.Name))
			{
				_library[card.Name]++;
			}
			else
			{
				_library.Add(card.Name, 1);
			}

			Cards.Add(card);
			Cards = Cards.OrderBy(x => x.Name).ToList();
		}

		/// <summary>
		/// Removes one copy: the count drops by one, the first matching card leaves Cards, and the
		/// key is dropped once its count reaches zero. Unknown names are ignored.
		/// </summary>
		public void RemoveCard(string card)
		{
			if (_library.ContainsKey(card))
			{
				_library[card]--;

				for (int i = 0; i < Cards.Count; i++)
				{
					if (Cards[i].Name == card)
					{
						Cards.RemoveAt(i);
						break;
					}
				}

				if (_library[card] == 0)
				{
					_library.Remove(card);
				}
			}
		}


		public Card RandomCard()
		{
			// Next(0, 0) returns 0, so an empty Cards list makes the indexing throw.
			int index = _random.Next(0, Cards.Count);
			return Cards[index];
		}

		public static Library Load(CardCollection cardCollection)
		{
			string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "/Quintessential";
			path += "/library.lib";
			Library library = new Library();
			
			if (!File.Exists(path))
			{
				// The default library holds 31 names at one copy each; after FillCards and the
				// 13-card draw in CreateDeck, this library's Cards list is left with 18 cards
				// while CardNames still counts all 31.
				CreateLibrary();
				library = Load(cardCollection);
				library.FillCards(cardCollection);
				CreateDeck(library);
			}

			try
			{
				using (Stream file = new FileStream(path, FileMode.Open, FileAccess.Read))
				using (BinaryReader reader = new BinaryReader(file))
				{
					int libraryCount = reader.ReadInt32();

					for (int i = 0; i < libraryCount; i++)
					{
						string name = reader.ReadString();
						int count = reader.ReadInt32();
						library._library.Add(name, count);
					}
				}
			}
			catch (Exception)
			{
				CreateLibrary();
				library = Load(cardCollection);
				library.FillCards(cardCollection);
				CreateDeck(library);
			}

			return library;
		}

		private static void CreateLibrary()
		{
			new Library
			{
				_library =
				{
					{ "Ancient Vampire", 1},
					{ "Arctic Wolf", 1},
					{ "Ash Wraith", 1},
					{ "Banshee", 1},
					{ "Vampire Bat", 1},
					{ "Skeletal Bear", 1},
					{ "Mountain Lion", 1},
					{ "Giant Rat", 1},
					{ "Ratodile", 1},
					{ "Baby Roc", 1},
					{ "Bogart", 1},
					{ "Buddy", 1},
					{ "Giant Termite", 1},
					{ "Black Cat", 1},
					{ "Rooster", 1},
					{ "Crow", 1},
					{ "Dark Knight", 1},
					{ "Dark Warrior", 1},
					{ "Imp", 1},
					{ "Demon", 1},
					{ "Piglord", 1},
					{ "Mind Flayer", 1},
					{ "Red Dragon", 1},
					{ "Hatchling", 1},
					{ "Training Drone", 1},
					{ "Seeker", 1},
					{ "Poison Frog", 1},
					{ "Orc", 1},
					{ "Night Howler", 1},
					{ "Lizardman", 1},
					{ "Witch Doctor", 1 }
				}
			}.Save();
		}

		public static void CreateDeck(Library library)
		{
			Deck deck = Deck.FromLibrary(library);
			deck.Save(0);
		}

		public void Save()
		{
			string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			path += "/Quintessential";
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			path += "/library.lib";

			try
			{
				using (Stream file = new FileStream(path, FileMode.Create, FileAccess.Write))
				using (BinaryWriter writer = new BinaryWriter(file))
				{
					writer.Write(_library.Count);

					foreach (var entry in _library.Keys)
					{
						writer.Write(entry);
						writer.Write(_library[entry]);
					}
				}
			}
			catch (Exception )
			{
				// A failed write is passed on, so Load does not go on reading a file that was never
				// written.
				throw;
			}
		}
	}
}
