/*
 * Sets up a match against a randomly chosen opponent once the player's deck arrives from the deck
 * picker.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Ixvelia;
using QuintessentialLib;

namespace Quintessential.GameStates
{
    public class RandomState : BaseGameState
    {
        private readonly Random Random = new Random();
        public Library Library { get; private set; }
        public Campaign Campaign { get;  set; }


        public RandomState(Game game)
            : base(game)
        {
        }


        internal void SetPlayerDeck(Deck deck)
        {

            // Only characters before the first locked one can be drawn. With [A, B, C locked, D],
            // index is 2 and Next picks A or B. With none locked, any character can be drawn. If
            // the first is locked, Next(0) returns 0.
            var character = Campaign.Characters.FirstOrDefault(x => x.Locked);
            var index = Campaign.Characters.Count;
            if (character != null)
            {
                index = Campaign.Characters.IndexOf(character);
            }
            index = Random.Next(index);
            character = Campaign.Characters[index];
            Library = Game.Content.Load<Library>($"Cards/{character.TextureName}");


            Library.FillCards(Game1.CardCollection);
            var aiDeck = Deck.FromLibrary(Library);
            Library.FillCards(Game1.CardCollection);
            GameRef.GamePlayState.ResetBoard(deck, aiDeck);
            GameRef.GamePlayState.Library = Library;
            GameRef.GamePlayState.IsCampaign = false;
            GameRef.GamePlayState.Character = index;
            _manager.PopState();
        }
    }
}
