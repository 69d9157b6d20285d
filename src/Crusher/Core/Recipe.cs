using System.Collections.Generic;
using UnityEngine;

namespace Crusher.Core
{
    /// <summary>A recipe of the forge: the items it combines.</summary>
    public class Recipe : ScriptableObject
    {
        public List<Item> items;
    }
}
