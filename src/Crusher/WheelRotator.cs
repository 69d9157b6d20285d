using Crusher.Core;
using UnityEngine;

namespace Crusher
{
    /// <summary>Turns its wheel at the player's rotation speed, in degrees a second, times TurboModifier.</summary>
    public class WheelRotator : MonoBehaviour
    {
        /// <summary>1 without turbo; TurboController raises it to the turbo power while turbo runs.</summary>
        public float TurboModifier { get; set; } = 1f;

        private void Update()
        {
            transform.Rotate(new Vector3(0, 0, -Player.Instance.Wheel.RotationSpeed * TurboModifier * Time.deltaTime));
        }
    }
}
