namespace Ixvelia
{
    /// <summary>
    /// The mouse buttons that Xin tells apart.
    /// </summary>
    public enum MouseButton
    {
        Left,
        Right,
        Middle
    }
}
