/*
 * Every half second, shows the wheel's turbo power as a multiplier in the text on this object
 * while Player.Instance.TurboActive is set, and clears the text otherwise.
 */
using Crusher.Core;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Crusher.UI
{
    public class DisplayTurboBonus : MonoBehaviour
    {
        private TextMeshProUGUI currentText;

        void Start()
        {
            currentText = GetComponent<TextMeshProUGUI>();
            StartCoroutine(Display());
        }

        private IEnumerator Display()
        {
            while (true)
            {
                if (Player.Instance.TurboActive)
                {
                    currentText.text = string.Format("Turbo Bonus\r\n<size=125%><color=\"green\"><b>x{0}</b>\r\n",
                        string.Format("{0:#,0.00}", Player.Instance.Wheel.TurboPower));
                }
                else
                {
                    currentText.text = string.Empty;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
