/// <summary>
/// Five customization types, 0 to 4; AssetsData stores them as ints.
/// </summary>
public enum CustomizationType
{
    Helmet,
    HelmetAttachment,
    Eyes,
    Nose,
    Mouth
}
