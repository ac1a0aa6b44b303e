namespace Quintessential
{
    /// <summary>
    /// The result of a match. GameOverState indexes its textures by these values.
    /// </summary>
    public enum Winner
    {
        Draw = 0,
        Player = 1,
        AI = 2
    }
}
