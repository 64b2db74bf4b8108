/*
 * Holds the items of one customization type, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizationItems : ScriptableObject
{
    public List<CharacterCustomizationItem> Entries;
}
