/// <summary>
/// Two named states, Customize at 0 and Loot at 1.
/// </summary>
public enum ApplicationState
{
    Customize,
    Loot,
}
