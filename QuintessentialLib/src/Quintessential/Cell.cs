/*
 * A board slot with an owner, a fixed rectangle and an optional card. Draw paints the slot texture
 * scaled by Settings.Scale in its own batch, ends it, then lets the card draw itself on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Ixvelia;

namespace Quintessential
{
    public class Cell
    {
        #region The owner of the cell
        public Owner Owner { get; set; } 
        #endregion
        #region The cell position
        public Rectangle Position { get; private set; } 
        #endregion
        #region The card
        public Card Card { get; set; }
        #endregion
        #region Constructor
        public Cell(Card card, Owner owner, Rectangle position)
        {
            Card = card;
            Owner = owner;
            Position = position;
        }

        #endregion
        #region Cell drawing
        public void Draw(SpriteBatch spriteBatch, Texture2D texture, SpriteFont spriteFont)
        {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, SamplerState.PointClamp);
            spriteBatch.Draw(texture, Position.Scale(Settings.Scale), Color.White);
            spriteBatch.End();
            if (Card != null)
            {
                // The unscaled Position is passed because Card.Draw applies Settings.Scale itself
                // when scale is true.
                Card.Draw(spriteBatch, Position, spriteFont, true);
            }
        } 
        #endregion
    }
}
