/*
 * Every half second, writes the player's ad bonus multiplier and remaining time into the
 * TextMeshPro text on this object, or clears it while AdBonus is 1 or less. GetTimeText turns a
 * count of seconds into H:M:S, M:S or a plain two-decimal number.
 */
using Crusher.Core;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Crusher.UI
{
    public class DisplayAdBonus : MonoBehaviour
    {
        private TextMeshProUGUI currentText;

        void Start()
        {
            currentText = GetComponent<TextMeshProUGUI>();
            StartCoroutine(Display());
        }

        /// <summary>
        /// For 3725 the hours are 1, the minutes 2 and the seconds 5, giving "01:02:05". For 90.4
        /// the result is "01:30", and for 0.5 it is "0.50". A whole-minute value such as 120 has
        /// zero seconds, so it takes the last branch and gives "120.00".
        /// </summary>
        public static string GetTimeText(float time)
        {
            float hours = Mathf.Floor(time / 3600);
            var minutes = Mathf.Floor((time - hours * 3600) / 60).ToString("00");
            // Kept fractional for the check below; the text shows whole seconds, so 59.6 shows "59".
            float seconds = time % 60;
            var secondsText = Mathf.Floor(seconds).ToString("00");
            if (hours > 0)
            {
                return string.Format("{0}:{1}:{2}", hours.ToString("00"), minutes, secondsText);
            }
            else if (seconds > 0 && time >= 1)
            {
                return string.Format("{0}:{1}", minutes, secondsText);
            }
            return string.Format("{0:N2}", time);
        }

        private IEnumerator Display()
        {
            while (true)
            {
                if (Player.Instance.AdBonus > 1)
                {
                    // The \r\n breaks and TMP rich-text tags stack the label, a larger green
                    // multiplier and a smaller white time.
                    currentText.text = string.Format("Bonus\r\n<size=125%><color=\"green\"><b>x{0}</b>\r\n<color=\"white\"><size=70%>{1}",
                        Player.Instance.AdBonus.ToString(),
                        GetTimeText(Player.Instance.AdRemainingTime));
                }
                else
                {
                    currentText.text = string.Empty;
                }
                // The text refreshes on a half-second timer rather than every frame.
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
