namespace Quintessential
{
    /// <summary>
    /// Who holds a cell or a hand. Hand indexes its positions with (int)Owner - 1, so the AI's
    /// hand sits in the left column and the player's in the right.
    /// </summary>
    public enum Owner
    {
        None = 0,
        AI = 1,
        Player = 2
    }
}
