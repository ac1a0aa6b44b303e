using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixvelia
{
    /// <summary>
    /// The chosen resolution and the scale from the 1920x1080 layout that every rectangle in the
    /// game is written in.
    /// </summary>
    public static class Settings
    {
        #region - Variables -------------------
        /// <summary>
        /// The settings file that ships beside the game, holding one line such as 1920x1080.
        /// </summary>
        private static readonly string _path = Path.Combine(AppContext.BaseDirectory, "settings.txt");
        #endregion
        #region - Properties ------------------
        public static Point Resolution { get; set; } = new Point(1920, 1080);

        /// <summary>
        /// Resolution over the 1920x1080 layout size.
        /// </summary>
        public static Vector2 Scale
        {
            get { return new Vector2(Resolution.X / 1920f, Resolution.Y / 1080f); }
        }

        public static List<DisplayMode> SupportedModes { get; } = new List<DisplayMode>();
        #endregion
        #region - Load ------------------------
        /// <summary>
        /// Reads the resolution from the settings file, keeping the default when there is none.
        /// </summary>
        public static void Load()
        {
            if (!File.Exists(_path))
                return;
            string[] size = File.ReadAllText(_path).Trim().Split('x');
            Resolution = new Point(int.Parse(size[0]), int.Parse(size[1]));
        }
        #endregion
    }
}
