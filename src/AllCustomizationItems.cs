/*
 * The customization catalog: one item list for each of the five customization types, all of which
 * AssetsData reads.
 */
using UnityEngine;

public class AllCustomizationItems : ScriptableObject
{
    public CharacterCustomizationItems Helmets;
    public CharacterCustomizationItems HelmetAttachments;
    public CharacterCustomizationItems Eyes;
    public CharacterCustomizationItems Noses;
    public CharacterCustomizationItems Mouths;
}
