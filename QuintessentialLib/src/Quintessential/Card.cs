/*
 * Represents a playing card with a name, a portrait texture and four numeric values, and draws it
 * in its own SpriteBatch pass. Draw lays the portrait, then the shared Frame over it, then each
 * value as a hexadecimal digit with a one-pixel black shadow in a diamond layout, and finally the
 * name centred near the bottom. With scale set, every position goes through Settings.Scale;
 * without it, the card is drawn at the rectangle given.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Ixvelia;

namespace Quintessential
{
    public class Card
    {
        #region Static variables
        /// <summary>
        /// One frame texture shared by all cards; it must be set before any Draw, since every card
        /// draws it over its portrait.
        /// </summary>
        public static Texture2D Frame { get; set; } 
        #endregion
        #region Variables
        [ContentSerializer()]
        public int Id { get; private set; }
        [ContentSerializer()]
        public int[] Values { get; private set; }
        /// <summary>
        /// Not serialized; only TextureName is stored, so cards built from a name alone need
        /// Texture assigned before Draw.
        /// </summary>
        [ContentSerializerIgnore()]
        public Texture2D Texture { get; set; }
        [ContentSerializer()]
        public string TextureName { get; private set; }
        [ContentSerializer()]
        public string Name { get; private set; } 
        #endregion
        #region Constructor
        private Card()
        {
        }

        /// <summary>
        /// Copies the first four entries of values into a new array, so later changes to the
        /// caller's array do not affect the card; a shorter array throws IndexOutOfRangeException
        /// and extra entries are ignored. TextureName comes from the texture's Name.
        /// </summary>
        public Card(int id, int[] values, Texture2D texture, string name)
        {
            Id = id;
            Texture = texture;
            TextureName = texture.Name;
            Name = name;
            Values = new int[4];
            for(int i = 0; i < 4; i++)
            {
                Values[i] = values[i];
            }
        }

        /// <summary>
        /// Same as above but stores only the texture name, leaving Texture null until it is set.
        /// </summary>
        public Card(int id, int[] values, string textureName, string name)
        {
            Id = id;
            TextureName = textureName;
            Name = name;
            Values = new int[4];
            for (int i = 0; i < 4; i++)
            {
                Values[i] = values[i];
            }
        } 
        #endregion
        #region Card drawing
        public void Draw(SpriteBatch spriteBatch, Rectangle position, SpriteFont font, bool scale = true)
        {
            // The card begins and ends its own batch, so callers must not have a SpriteBatch begun
            // when calling Draw.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);
            if (scale)
            {
                spriteBatch.Draw(Texture, position.Scale(Settings.Scale), Color.White);
                spriteBatch.Draw(Frame, position.Scale(Settings.Scale), Color.White);
                // Values are shown in base 16, so 10 appears as a and 15 as f. Each value is drawn
                // twice, first in black one pixel right and down, then in yellow, giving a shadow.
                // Values[0] sits at the top, Values[3] on the left and Values[1] on the right one
                // line down, and Values[2] at the bottom two lines down.
                spriteBatch.DrawString(font, Convert.ToString(Values[0], 16), new Vector2(position.X + 21, position.Y + 6).Scale(Settings.Scale), Color.Black, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[3], 16), new Vector2(position.X + 6, position.Y + 6 + font.LineSpacing).Scale(Settings.Scale), Color.Black, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[1], 16), new Vector2(position.X + 36, position.Y + 6 + font.LineSpacing).Scale(Settings.Scale), Color.Black, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[2], 16), new Vector2(position.X + 21, position.Y + 6 + font.LineSpacing * 2).Scale(Settings.Scale), Color.Black, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[0], 16), new Vector2(position.X + 20, position.Y + 5).Scale(Settings.Scale), Color.Yellow, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[3], 16), new Vector2(position.X + 5, position.Y + 5 + font.LineSpacing).Scale(Settings.Scale), Color.Yellow, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[1], 16), new Vector2(position.X + 35, position.Y + 5 + font.LineSpacing).Scale(Settings.Scale), Color.Yellow, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[2], 16), new Vector2(position.X + 20, position.Y + 5 + font.LineSpacing * 2).Scale(Settings.Scale), Color.Yellow, 0f, Vector2.Zero, Settings.Scale, SpriteEffects.None, 1f);
                Vector2 nameSize = font.MeasureString(Name);            
                // The name is centred in a 225-pixel card width before scaling; a 100-pixel-wide
                // name starts at X + 62.5, one line plus 5 pixels above the bottom edge.
                Vector2 namePosition = new Vector2(position.X + (225 - nameSize.X) / 2, position.Bottom - font.LineSpacing - 5).Scale(Settings.Scale);
                // The black copy is offset by Vector2.One after scaling, so its shadow stays one
                // pixel whatever Settings.Scale is.
                spriteBatch.DrawString(font, Name, namePosition + Vector2.One, Color.Black);
                spriteBatch.DrawString(font, Name, namePosition, Color.Yellow);  
            }
            else
            {
                // Same layout as the scaled branch, using the rectangle and offsets as given and a
                // text scale of one.
                spriteBatch.Draw(Texture, position, Color.White);
                spriteBatch.Draw(Frame, position, Color.White);
                spriteBatch.DrawString(font, Convert.ToString(Values[0], 16), new Vector2(position.X + 21, position.Y + 6), Color.Black, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[3], 16), new Vector2(position.X + 6, position.Y + 6 + font.LineSpacing), Color.Black, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[1], 16), new Vector2(position.X + 36, position.Y + 6 + font.LineSpacing), Color.Black, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[2], 16), new Vector2(position.X + 21, position.Y + 6 + font.LineSpacing * 2), Color.Black, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[0], 16), new Vector2(position.X + 20, position.Y + 5), Color.Yellow, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[3], 16), new Vector2(position.X + 5, position.Y + 5 + font.LineSpacing), Color.Yellow, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[1], 16), new Vector2(position.X + 35, position.Y + 5 + font.LineSpacing), Color.Yellow, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Convert.ToString(Values[2], 16), new Vector2(position.X + 20, position.Y + 5 + font.LineSpacing * 2), Color.Yellow, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                // In this branch the name is placed as in the scaled branch, but left unscaled.
                Vector2 nameSize = font.MeasureString(Name);
                Vector2 namePosition = new Vector2(position.X + (225 - nameSize.X) / 2, position.Bottom - font.LineSpacing - 5);
                spriteBatch.DrawString(font, Name, namePosition + Vector2.One, Color.Black, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, Name, namePosition, Color.Yellow, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 1f);
            }
            spriteBatch.End();
        } 
        #endregion
        public override string ToString()
        {
            // Values appear in decimal here, unlike the hexadecimal shown by Draw.
            return $"{Name}, {TextureName}, {Values[0]}, {Values[1]}, {Values[2]}, {Values[3]}";
        }
    }
}
