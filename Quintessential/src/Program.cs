using System;
namespace Quintessential
{
    /// <summary>
    /// The main class for Program.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Main entry point for game.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The using block disposes the game and its graphics resources when Run returns.
            using (Game1 game = new Game1())
                game.Run();
        }
    }
}
