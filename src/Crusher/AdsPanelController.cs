/*
 * Offers a rewarded ad on a timer. A polling coroutine waits 20 seconds, then every 2.5 seconds
 * checks whether a rewarded ad is loaded; if no offer is showing and the cooldown is over, it
 * starts a 20-second countdown that shows the text, button and slider. The button opens a
 * confirmation dialog whose accept action plays the ad. Each ending goes through EndAdOffer, which
 * hides the UI and clears the reference the poller checks.
 */
using System.Collections;
using System.Collections.Generic;
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using Crusher.UI;

namespace Crusher
{
    public class AdsPanelController : MonoBehaviour
    {
        public Text infoText;
        public Button adButton;
        public Slider adAvailableSlider;
        /// <summary>
        /// Cooldown in seconds between offers; it keeps falling while no ad is loaded, so an offer
        /// starts on the first poll that finds one.
        /// </summary>
        float awaitTime;
        Coroutine adAvailableCoroutine;

        void Start()
        {
            adButton.onClick.AddListener(ShowAdds);
            StartCoroutine(ListenGoogleAds());
        }


        IEnumerator ListenGoogleAds()
        {
            bool adAvailable = true;
            yield return new WaitForSeconds(20f);
            while (true)
            {
                adAvailable = GoogleAds.Instance.RewardedAd?.IsLoaded() == true;
                if (adAvailable && adAvailableCoroutine == null && awaitTime <= 0)
                {
                    adAvailableCoroutine = StartCoroutine(AvailableAd());
                    // The decrement below also runs on this pass, so awaitTime reaches 0 after 18
                    // polls, about 45 seconds later, by which time the 20-second offer has ended.
                    awaitTime = 45f;
                }
                awaitTime -= 2.5f;
                yield return new WaitForSeconds(2.5f);
            }
        }

        IEnumerator AvailableAd()
        {
            float time = 20.0f;

            while (time > 0)
            {
                // The slider drains from 1 to 0; with 10 seconds left it shows 0.5.
                adAvailableSlider.value = time / 20f;
                infoText.gameObject.SetActive(true);
                adButton.gameObject.SetActive(true);
                adAvailableSlider.gameObject.SetActive(true);
                time -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            EndAdOffer();

        }

        void ShowAdds()
        {
            ConfirmationDialog.Instance.ShowDialog("Increase Income!",
            "Increase your <sprite=\"gold_coin\" index=0> income <size=150%><b>x2</b><size=100%> for <size=120%>10min<size=100%> by watching short ad\r\n<size=65%>",
                () =>
                {
                    // Checked again because the ad may no longer be loaded when the player
                    // confirms.
                    if (GoogleAds.Instance.RewardedAd.IsLoaded())
                    {
                        // Runs before the ad, its reward and analytics so the offer hides even if
                        // any of them throws.
                        EndAdOffer();
                        // The bonus waits for the earned reward, so an ad closed early gives none.
                        GoogleAds.Instance.ShowRewarded(Player.Instance.AddBonusFromAd);
                        // Analytics failures are swallowed.
                        try
                        {
                            SDKBundleManager.Instance.fbManager.TrackEvent("rewarded_shown_boost", null);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                },
                null,
                "Income x2",
                "Cancel"
            );
        }

        void EndAdOffer()
        {
            if (adAvailableCoroutine != null)
            {
                StopCoroutine(adAvailableCoroutine);
            }
            infoText.gameObject.SetActive(false);
            adButton.gameObject.SetActive(false);
            adAvailableSlider.gameObject.SetActive(false);
            // Cleared so the poller can start the next offer.
            adAvailableCoroutine = null;
        }
    }
}
