/*
 * Consent panel with two buttons. One opens the privacy policy page through Application.OpenURL,
 * and the other records the player's agreement.
 */
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher.UI
{
    public class GDPRDialog : MonoBehaviour
    {
        public Button linkButton;
        public Button acceptanceButton;

        // Start is called before the first frame update
        private void Start()
        {
            linkButton.onClick.AddListener(OpenPrivacyPolicyAction);
            acceptanceButton.onClick.AddListener(AcceptGDPRAction);
        }

        private void OpenPrivacyPolicyAction()
        {
            Application.OpenURL("https://www.publisher.example/en/privacy_policy");
        }

        /// <summary>
        /// Stores the agreement flag in PlayerPrefs, passes consent to the MoPub and Tenjin SDKs,
        /// then deactivates this panel.
        /// </summary>
        private void AcceptGDPRAction()
        {
            PlayerPrefs.SetInt(Consts.GDPRAgreedKey, 1);

            MoPubAndroid.PartnerApi.GrantConsent();

            var tenjin = Tenjin.getInstance(Consts.TenjinID);
            tenjin.OptIn();

            gameObject.SetActive(false);
        }
    }
}
