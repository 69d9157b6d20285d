/*
 * Shows the first rating question on request and, on Android, opens the store page for the game.
 */
using Crusher.Core;
using Crusher.UI;
using UnityEngine;

namespace Crusher.UI{
    public class RatingPupUpDisplay : MonoBehaviour
    {
        public GameObject firstQuestion;

        public void DisplayRatingPopUp()
        {
            firstQuestion.SetActive(true);
        }

        public void ForwardToPlayStore()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME");
                // Setting the count to 3 ends the polling loop in RatingPupUpController, so it
                // shows no more rating pop-ups.
                Player.Instance.ratePopUpsDisplayedNumber = 3;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

    }
}
