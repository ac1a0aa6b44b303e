/*
 * Holds up to five cards for one owner, draws them in a column of fixed slots and tracks mouse
 * hover and presses over those slots. Update sets the hover and selection flags each frame from
 * Xin, testing scaled slot rectangles against the mouse. Draw paints a background for each
 * occupied slot and, for the player's hand only, the card on top.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Ixvelia;

namespace Quintessential
{
    public class Hand
    {
        #region Background texture
        private Texture2D Background { get; set; } 
        #endregion
        #region Hand positions
        /// <summary>
        /// Row 0 is the left column at x 20, row 1 the right column at x 1675; slots are 180 high
        /// and 210 apart, so slot 4 starts at y 860. Coordinates are unscaled and pass through
        /// Settings.Scale when used.
        /// </summary>
        private Rectangle[,] Positions { get; set; }
        #endregion
        #region The cards
        public Card[] Cards { get; private set; } 
        #endregion
        #region Owner of the hand
        public Owner Owner { get; private set; } 
        #endregion
        #region Input variables
        public bool IsMouseOver { get; private set; }
        public bool IsMouseDown { get; private set; }
        /// <summary>
        /// Index of the slot pressed, or -1 after the left button is released.
        /// </summary>
        public int SelectedIndex { get; private set; } 
        #endregion
        #region Constructor
        public Hand(Owner owner, Texture2D background)
        {
            Owner = owner;
            Cards = new Card[5];
            Positions = new Rectangle[2, 5];
            Background = background;
            Positions[0, 0] = new Rectangle(20, 20, 225, 180);
            Positions[0, 1] = new Rectangle(20, 230, 225, 180);
            Positions[0, 2] = new Rectangle(20, 440, 225, 180);
            Positions[0, 3] = new Rectangle(20, 650, 225, 180);
            Positions[0, 4] = new Rectangle(20, 860, 225, 180);

            Positions[1, 0] = new Rectangle(1675, 20, 225, 180);
            Positions[1, 1] = new Rectangle(1675, 230, 225, 180);
            Positions[1, 2] = new Rectangle(1675, 440, 225, 180);
            Positions[1, 3] = new Rectangle(1675, 650, 225, 180);
            Positions[1, 4] = new Rectangle(1675, 860, 225, 180);
        }


        #endregion
        #region Update
        public void Update(GameTime gameTime)
        {
            // Hit testing only uses row 1, the right-hand column, whatever the owner; the first
            // slot found from 4 down to 0 wins.
            int selectedIndex = -1;
            IsMouseOver = false;
            for (int i = 4; i >= 0; i--)
            {
                if (Positions[1, i].Scale(Settings.Scale).Contains(Xin.MouseAsPoint))
                {
                    IsMouseOver = true;
                    selectedIndex = i;
                    break;
                }
            }
            // A press over a slot records it; while the button stays held the selection is kept,
            // and it clears only on release, so a drag keeps the original index.
            if (Xin.CheckMousePress(MouseButton.Left) && IsMouseOver)
            {
                SelectedIndex = selectedIndex;
                IsMouseDown = true;
            }
            else if (Xin.MouseState.LeftButton == ButtonState.Released)
            {
                IsMouseDown = false;
                SelectedIndex = -1;
            }
        } 
        #endregion
        #region Drawing
        public void Draw(SpriteBatch spriteBatch, SpriteFont font)
        {
            // The column row is the owner's numeric value minus one, so owner values 1 and 2 pick
            // rows 0 and 1.
            for (int i = 4; i >= 0; i--)
            {
                if (Cards[i] != null)
                {
                    // Each background gets its own begun and ended batch because Card.Draw begins
                    // its own batch for the card drawn next.
                    spriteBatch.Begin(SpriteSortMode.Deferred);
                    // Backgrounds are scaled here, as the cards are through Card.Draw.
                    spriteBatch.Draw(Background, Positions[(int)Owner - 1, i].Scale(Settings.Scale), Color.White);
                    spriteBatch.End();
                    
                }

                // Other owners' hands show only backgrounds; card faces are drawn only for
                // Owner.Player.
                if (Cards[i] != null && Owner == Owner.Player)
                    Cards[i].Draw(spriteBatch, Positions[(int)Owner - 1, i], font, true);
                
            }
        } 
        #endregion
    }
}
