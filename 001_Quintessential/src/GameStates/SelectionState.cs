namespace Quintessential.GameStates;

/// <summary>
/// Which mode the player chose from the selection menu.
/// </summary>
public enum SelectionState
{
    Editor,
    Random,
    Campaign,
}
