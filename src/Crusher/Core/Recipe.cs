using System.Collections.Generic;
using UnityEngine;

namespace Crusher.Core
{
    /// <summary>A recipe of the forge: the items it combines and the item it makes.</summary>
    public class Recipe : ScriptableObject
    {
        public List<Item> items;
        public Item result;
    }
}
