using System;
using System.IO;
using System.Reflection;
using Ixvelia;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Quintessential;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Quintessential.Tests
{
    /// <summary>
    /// Keeps the saves of a test in a folder of its own, away from the user's.
    /// </summary>
    public abstract class SaveFolderTest : IDisposable
    {
        protected readonly string Home = Path.Combine(Path.GetTempPath(), "quintessential-" + Guid.NewGuid());

        protected string Saves => Path.Combine(Home, "Quintessential");

        /// <summary>
        /// The content source of the game's Card Collection.
        /// </summary>
        protected static readonly string CardCollectionSource = Path.Combine(
            AppContext.BaseDirectory, "../../../../../Quintessential/Content/Cards/Card Collection.xml");

        protected SaveFolderTest()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
        }

        public virtual void Dispose()
        {
            Directory.Delete(Home, true);
        }
    }

    /// <summary>
    /// Starts Game1 as Program.Main does, up to its first frame, and feeds Xin the input of a
    /// frame.
    /// </summary>
    public abstract class GameTest : SaveFolderTest
    {
        protected readonly Game1 Game;
        protected readonly GameTime Time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        protected GameTest()
        {
            Game = new Game1();
            Game.RunOneFrame();
        }

        public override void Dispose()
        {
            Game.Dispose();
            base.Dispose();
        }

        protected StateManager Manager => (StateManager)Game.Services.GetService(typeof(StateManager));

        /// <summary>
        /// Draws the screen, which works out what is under the mouse, with the mouse resting at
        /// (x, y), then clicks there and updates it.
        /// </summary>
        protected void Click(GameState state, int x, int y)
        {
            Input.Hover(x, y);
            state.Draw(Time);
            Input.Release(x, y);
            state.Update(Time);
        }
    }

    /// <summary>
    /// Sets the keyboard and mouse that Xin read this frame and the last.
    /// </summary>
    public static class Input
    {
        private static void SetInput(KeyboardState lastKeys, KeyboardState keys, MouseState lastMouse, MouseState mouse)
        {
            Set("_lastKeyboardState", lastKeys);
            Set("_keyboardState", keys);
            Set("_lastMouseState", lastMouse);
            Set("_mouseState", mouse);
        }

        private static void Set(string field, object value)
        {
            typeof(Xin).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }

        public static MouseState Mouse(int x, int y, bool down)
        {
            var button = down ? ButtonState.Pressed : ButtonState.Released;
            return new MouseState(x, y, 0, button, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// The mouse rests at (x, y) with no button or key down.
        /// </summary>
        public static void Hover(int x, int y)
        {
            SetInput(new KeyboardState(), new KeyboardState(), Mouse(x, y, false), Mouse(x, y, false));
        }

        /// <summary>
        /// The left button comes up at (x, y).
        /// </summary>
        public static void Release(int x, int y)
        {
            SetInput(new KeyboardState(), new KeyboardState(), Mouse(x, y, true), Mouse(x, y, false));
        }

        /// <summary>
        /// The left button goes down at (x, y).
        /// </summary>
        public static void Press(int x, int y)
        {
            SetInput(new KeyboardState(), new KeyboardState(), Mouse(x, y, false), Mouse(x, y, true));
        }

        /// <summary>
        /// The key comes up, the mouse resting off every button.
        /// </summary>
        public static void Key(Keys key)
        {
            SetInput(new KeyboardState(key), new KeyboardState(), Mouse(-1, -1, false), Mouse(-1, -1, false));
        }
    }
}
