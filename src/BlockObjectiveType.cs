/// <summary>
/// Four objective types, Red at 0 through Gold at 3.
/// </summary>
public enum BlockObjectiveType
{
    Red,
    Green,
    Blue,
    Gold,
}
