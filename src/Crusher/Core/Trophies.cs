using UnityEngine;

namespace Crusher.Core
{
    /// <summary>The trophies shelf the player holds; the game's scripts read nothing from it yet.</summary>
    public class Trophies : MonoBehaviour
    {
    }
}
