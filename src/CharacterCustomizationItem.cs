/*
 * One catalog item: the type and id pair that AssetsData stores and matches on.
 */
using UnityEngine;

public class CharacterCustomizationItem : ScriptableObject
{
    public CustomizationType Type;
    public int Id;
}
