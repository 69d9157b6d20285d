using UnityEngine;
using UnityEngine.UI;

namespace Crusher.Core
{
    /// <summary>The pop-up shown when an event wheel is won: it shows the wheel just won.</summary>
    public class HalloweenPopUp : MonoBehaviour
    {
        public Image wheelImage;
        public Text wheelName;

        private void OnEnable()
        {
            var player = Player.Instance;
            var wheel = player.AllEventWheels[player.collectedEventWheels - 1];
            wheelImage.sprite = wheel.icon;
            wheelName.text = wheel.name;
        }
    }
}
