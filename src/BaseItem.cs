using UnityEngine;

/// <summary>
/// An item of a DataProvider catalogue; its name is the catalogue's key.
/// </summary>
public class BaseItem
{
}
