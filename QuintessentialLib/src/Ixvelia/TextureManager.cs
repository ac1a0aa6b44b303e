using Microsoft.Xna.Framework;

namespace Ixvelia
{
    /// <summary>
    /// The game adds it as a component; it holds nothing yet.
    /// </summary>
    public class TextureManager : GameComponent
    {
        #region - Constructor -----------------
        public TextureManager(Game game)
            : base(game)
        {
        }
        #endregion
    }
}
