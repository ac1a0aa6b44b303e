/*
 * Persists the player's roster of characters and their locked flags in a binary file under the
 * user's application-data folder, seeding a default roster on first use. Load and Read both parse
 * the file; Load also pulls each character's portrait from the content pipeline, while Read
 * returns names and flags only. Create fills the default list and writes it through Save, and
 * Unlock changes a flag and saves at once, so the file reflects the last change. The record layout
 * written by Save must stay in step with both readers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;


namespace Quintessential
{
    public class Campaign
    {
        #region The characters
        /// <summary>
        /// List order matters: Unlock works by position, opening characters one after another.
        /// </summary>
        [ContentSerializer()]
        public List<Character> Characters { get; private set; } = new List<Character>(); 
        #endregion
        #region Exists
        /// <summary>
        /// Only checks that the save file is present; it does not read or validate it.
        /// </summary>
        public static bool Exists
        {
            get { return File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Quintessential" + "/campaign.lib"); }
        } 
        #endregion
        #region Constructor
        public Campaign() { } 
        #endregion
        #region Load
        /// <summary>
        /// The file holds an Int32 count followed by, per character, a name string, an Int32, a
        /// texture-name string and a Boolean locked flag, read here in that exact order.
        /// </summary>
        public static Campaign Load(ContentManager content)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData); 
            folder += @"/Quintessential";

            string path = folder + @"/campaign.lib";

            Campaign campaign = new Campaign();

            // On first run Create seeds the defaults and writes the file, so the open below finds
            // it.
            if (!File.Exists(path))
            {
                campaign.Create();
                Load(content);
            }
            

            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // Clears what Create put in memory, so the list is rebuilt only from the file and
                // every entry gets a loaded texture.
                campaign.Characters.Clear();

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    int dataCount = reader.ReadInt32();
                    for (int i = 0; i < dataCount; i++)
                    {
                        Character character = new Character();
                        character.Name = reader.ReadString();
                        // This Int32 is read and discarded; Save writes -1 here, and it must still
                        // be consumed to keep the following fields aligned.
                        reader.ReadInt32();
                        character.TextureName = reader.ReadString();
                        // The first letter of the texture name picks the content folder: names
                        // starting with m, such as m_01, load from Characters/Male, and any other,
                        // such as f_01, from Characters/Female.
                        if (character.TextureName.Substring(0, 1) == "m")
                        {
                            character.Texture = content.Load<Texture2D>("Characters/Male/" + character.TextureName);
                        }
                        else
                        {
                            character.Texture = content.Load<Texture2D>("Characters/Female/" + character.TextureName);
                        }

                        character.Locked = reader.ReadBoolean();
                        campaign.Characters.Add(character);
                    }
                }
            }
            return campaign;
        } 
        #endregion
        #region Unlock
        /// <summary>
        /// Unlocks the first locked character only when it sits directly after the given index;
        /// with the default roster, where index 0 is open and index 1 is the first locked,
        /// Unlock(0) opens index 1, while Unlock(5) changes nothing.
        /// </summary>
        public void Unlock(int character)
        {
            Character firstLocked = Characters.FirstOrDefault(x => x.Locked);
            int index = Characters.IndexOf(firstLocked);
            // When nothing is locked, firstLocked is null and no flag changes.
            if (firstLocked != null)
            {
                if (index - 1 == character)
                {
                    firstLocked.Locked = false;
                }
            }

            // Saves even when no flag changed, rewriting the file with the current list.
            Save();
        } 
        #endregion
        #region Read
        /// <summary>
        /// Same parsing as Load, but leaves Texture null, so it needs no ContentManager.
        /// </summary>
        public static Campaign Read()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folder += @"/Quintessential";

            string path = folder + @"/campaign.lib";

            Campaign campaign = new Campaign();

            if (!File.Exists(path))
            {
                campaign.Create();
                Read();
            }

            // The layout read here must match Save exactly; a change there has to be mirrored here
            // and in Load.
            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                campaign.Characters.Clear();

                using (BinaryReader reader = new BinaryReader(stream))
                {
                    int dataCount = reader.ReadInt32();
                    for (int i = 0; i < dataCount; i++)
                    {
                        Character character = new Character();
                        character.Name = reader.ReadString();
                        reader.ReadInt32();
                        character.TextureName = reader.ReadString();
                        character.Locked = reader.ReadBoolean();
                        campaign.Characters.Add(character);
                    }
                }
            }
            return campaign;
        } 
        #endregion
        #region Save
        public void Save()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            folder += @"/Quintessential";

            // Creates the folder on first save, since FileStream cannot create missing
            // directories.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string path = folder + @"/campaign.lib";

            // FileMode.Create replaces any existing file, so each save writes the whole roster
            // anew.
            using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(Characters.Count);
                    foreach (Character character in Characters)
                    {
                        writer.Write(character.Name);
                        // Fills the Int32 slot that both readers skip.
                        writer.Write(-1);
                        writer.Write(character.TextureName);
                        writer.Write(character.Locked);
                    }
                }
            }
        } 
        #endregion
        #region Create
        /// <summary>
        /// Resets the list to the 32-character default roster, with only the first one unlocked,
        /// and saves it.
        /// </summary>
        private void Create()
        {
            Characters.Clear();

            Characters.Add(new Character() { Name = "Encelwyn", TextureName = "m_01", Locked = false });
            Characters.Add(new Character() { Name = "Davin", TextureName = "m_02", Locked = true });
            Characters.Add(new Character() { Name = "Sharlynne", TextureName = "f_01", Locked = true });
            Characters.Add(new Character() { Name = "Kelvin", TextureName = "m_35", Locked = true });
            Characters.Add(new Character() { Name = "Alexa", TextureName = "f_20", Locked = true });
            Characters.Add(new Character() { Name = "Parthor", TextureName = "m_12", Locked = true });
            Characters.Add(new Character() { Name = "Laurence", TextureName = "m_27", Locked = true });
            Characters.Add(new Character() { Name = "Celeana", TextureName = "f_16", Locked = true });
            Characters.Add(new Character() { Name = "Alina", TextureName = "f_07", Locked = true });
            Characters.Add(new Character() { Name = "Malacai", TextureName = "m_29", Locked = true });
            Characters.Add(new Character() { Name = "Travis", TextureName = "m_18", Locked = true });
            Characters.Add(new Character() { Name = "Alexandar", TextureName = "m_03", Locked = true });
            Characters.Add(new Character() { Name = "Cassandra", TextureName = "f_12", Locked = true });
            Characters.Add(new Character() { Name = "Lancelot", TextureName = "m_10", Locked = true });
            Characters.Add(new Character() { Name = "Falcor", TextureName = "m_14", Locked = true });
            Characters.Add(new Character() { Name = "Zor", TextureName = "m_15", Locked = true });
            Characters.Add(new Character() { Name = "Brittany", TextureName = "f_11", Locked = true });
            Characters.Add(new Character() { Name = "Samantha", TextureName = "f_09", Locked = true });
            Characters.Add(new Character() { Name = "Daedalus", TextureName = "m_20", Locked = true });
            Characters.Add(new Character() { Name = "Roberts", TextureName = "m_25", Locked = true });
            Characters.Add(new Character() { Name = "Kadence", TextureName = "f_17", Locked = true });
            Characters.Add(new Character() { Name = "Henri", TextureName = "m_23", Locked = true });
            Characters.Add(new Character() { Name = "Quinn", TextureName = "m_27", Locked = true });
            Characters.Add(new Character() { Name = "Vexxy", TextureName = "f_13", Locked = true });
            Characters.Add(new Character() { Name = "Worthington", TextureName = "m_28", Locked = true });
            Characters.Add(new Character() { Name = "Alberto", TextureName = "m_26", Locked = true });
            Characters.Add(new Character() { Name = "Ishtar", TextureName = "f_08", Locked = true });
            Characters.Add(new Character() { Name = "Natalia", TextureName = "f_09", Locked = true });
            Characters.Add(new Character() { Name = "Uther", TextureName = "m_33", Locked = true });
            Characters.Add(new Character() { Name = "Lester", TextureName = "m_39", Locked = true });
            Characters.Add(new Character() { Name = "Penelope", TextureName = "f_16", Locked = true });
            Characters.Add(new Character() { Name = "Macros", TextureName = "m_26", Locked = true });

            // Saving here is what lets Load and Read open the file right after calling Create.
            Save();

        } 
        #endregion

    }
}
