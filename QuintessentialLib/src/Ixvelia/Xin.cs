using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Ixvelia
{
    /// <summary>
    /// Input for the whole game: this frame's and last frame's keyboard and mouse, read once a
    /// frame before the screens update.
    /// </summary>
    public class Xin : GameComponent
    {
        #region - Variables -------------------
        private static KeyboardState _keyboardState;
        private static KeyboardState _lastKeyboardState;
        private static MouseState _mouseState;
        private static MouseState _lastMouseState;
        #endregion
        #region - Properties ------------------
        /// <summary>
        /// This frame's mouse state.
        /// </summary>
        public static MouseState MouseState
        {
            get { return _mouseState; }
        }

        /// <summary>
        /// The mouse position in window pixels.
        /// </summary>
        public static Point MouseAsPoint
        {
            get { return _mouseState.Position; }
        }
        #endregion
        #region - Constructor -----------------
        public Xin(Game game)
            : base(game)
        {
        }
        #endregion
        #region - Logic -----------------------
        public override void Update(GameTime gameTime)
        {
            _lastKeyboardState = _keyboardState;
            _lastMouseState = _mouseState;
            _keyboardState = Keyboard.GetState();
            _mouseState = Mouse.GetState();
            base.Update(gameTime);
        }
        #endregion
        #region - Keyboard --------------------
        /// <summary>
        /// True on the frame the key comes up.
        /// </summary>
        public static bool CheckKeyRelease(Keys key)
        {
            return _keyboardState.IsKeyUp(key) && _lastKeyboardState.IsKeyDown(key);
        }
        #endregion
        #region - Mouse -----------------------
        /// <summary>
        /// True on the frame the left button comes up.
        /// </summary>
        public static bool CheckMouseReleased()
        {
            return CheckMouseReleased(MouseButton.Left);
        }

        /// <summary>
        /// True on the frame the button comes up.
        /// </summary>
        public static bool CheckMouseReleased(MouseButton button)
        {
            return GetButton(_mouseState, button) == ButtonState.Released
                && GetButton(_lastMouseState, button) == ButtonState.Pressed;
        }

        /// <summary>
        /// True on the frame the button goes down.
        /// </summary>
        public static bool CheckMousePress(MouseButton button)
        {
            return GetButton(_mouseState, button) == ButtonState.Pressed
                && GetButton(_lastMouseState, button) == ButtonState.Released;
        }

        private static ButtonState GetButton(MouseState state, MouseButton button)
        {
            switch (button)
            {
                case MouseButton.Right:
                    return state.RightButton;
                case MouseButton.Middle:
                    return state.MiddleButton;
                default:
                    return state.LeftButton;
            }
        }
        #endregion
    }
}
