/*
 * Holds cards by string key and picks one of them at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Quintessential
{
    public class CardCollection
    {
        #region The cards
        public Dictionary<string, Card> Cards { get; set; } = new Dictionary<string, Card>(); 
        #endregion
        #region The random
        private readonly Random Random = new Random();
        #endregion
        #region Ways I get random numbers
        #region RandomCard
        /// <summary>
        /// Draws an index in [0, Count) and walks the keys until it reaches that position, so each
        /// card is equally likely; with three cards and index 2 the third key in enumeration order
        /// is returned. An empty collection returns null, since Next(0, 0) gives 0 and the loop
        /// never runs.
        /// </summary>
        public Card RandomCard()
        {
            int selectedIndex = Random.Next(0, Cards.Count);
            int count = 0;
            Card card = null;
            foreach (string key in Cards.Keys)
            {
                if(selectedIndex == count)
                {
                    card = Cards[key];
                    break;
                }
                count++;
            }
            return card;
        } 
        #endregion
        #endregion
    }
}
