/*
 * Holds one campaign character: its name, portrait texture name, loaded texture and whether it is
 * still locked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Quintessential
{
    public class Character
    {
        #region The name
        public string Name { get; set; } 
        #endregion
        #region Texture name
        public string TextureName { get; set; } 
        #endregion
        #region The texture
        /// <summary>
        /// Skipped by the content serializer; Campaign.Load fills it from TextureName.
        /// </summary>
        [ContentSerializerIgnore()]
        public Texture2D Texture { get; set; } 
        #endregion
        #region Variables
        public bool Locked { get; set; } 
        #endregion
        #region Constructor
        public Character()
        {

        } 
        #endregion
    }
}
