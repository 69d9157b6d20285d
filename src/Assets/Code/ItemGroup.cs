using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>The refines that an ore's refine boxes may hold.</summary>
    public class ItemGroup : ScriptableObject
    {
        public string oreName;
        public List<Item> items;
    }
}
