using UnityEngine;

/// <summary>A refine: an item that refine boxes drop in chests and that recipes combine, known by its name.</summary>
public class Item : ScriptableObject
{
}
