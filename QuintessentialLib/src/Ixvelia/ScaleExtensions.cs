using Microsoft.Xna.Framework;

namespace Ixvelia
{
    /// <summary>
    /// Scales layout positions and sizes to the screen.
    /// </summary>
    public static class ScaleExtensions
    {
        #region - Rectangle -------------------
        /// <summary>
        /// Multiplies position and size by the scale.
        /// </summary>
        public static Rectangle Scale(this Rectangle rectangle, Vector2 scale)
        {
            return new Rectangle(
                (int)(rectangle.X * scale.X),
                (int)(rectangle.Y * scale.Y),
                (int)(rectangle.Width * scale.X),
                (int)(rectangle.Height * scale.Y));
        }

        /// <summary>
        /// Scales by Settings.Scale.
        /// </summary>
        public static Rectangle Scale(this Rectangle rectangle)
        {
            return rectangle.Scale(Settings.Scale);
        }
        #endregion
        #region - Vector2 ---------------------
        public static Vector2 Scale(this Vector2 vector, Vector2 scale)
        {
            return vector * scale;
        }
        #endregion
    }
}
