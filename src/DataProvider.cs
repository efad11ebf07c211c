/*
 * Builds fresh catalogues on every call from fixed name lists: six wax strips, three bed sheets,
 * three tattoos and four characters, each name mapped to a new empty BaseItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's catalogues, each keyed by item name.
/// </summary>
public class DataProvider
{
    public static Dictionary<string, BaseItem> GetWaxStripsDictionary()
    {
        return Catalogue("waxStrip1", "waxStrip2", "waxStrip3", "waxStrip4", "waxStrip5", "waxStrip6");
    }

    public static Dictionary<string, BaseItem> GetBedSheetDictionary()
    {
        return Catalogue("whiteSheet", "blueSheet", "pinkSheet");
    }

    public static Dictionary<string, BaseItem> GetTatooDictionary()
    {
        return Catalogue("butterfly", "rose", "star");
    }

    public static Dictionary<string, BaseItem> GetCharacterDictionary()
    {
        return Catalogue("Zoe", "Miranda", "Scarlet", "Erica");
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException on a repeated name, so each list must hold distinct
    /// names.
    /// </summary>
    static Dictionary<string, BaseItem> Catalogue(params string[] names)
    {
        Dictionary<string, BaseItem> items = new Dictionary<string, BaseItem>();
        foreach (string name in names)
        {
            items.Add(name, new BaseItem());
        }
        return items;
    }
}
