/*
 * On iOS only, shows a restore-purchases label and button. Pressing the button asks Unity IAP's
 * Apple extension, taken from the player's InAppManager, to restore earlier transactions, and the
 * result is only logged.
 */
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace Crusher.UI
{
    public class IosRestorePurchases : MonoBehaviour
    {
        public Text restoreLabel;
        public Button restoreButton;

        void Start()
        {
            restoreLabel.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
            restoreButton.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
            // The listener is added on every platform, even where the button stays hidden.
            restoreButton.onClick.AddListener(RestoreAction);
        }

        private void RestoreAction()
        {
            // The platform check is repeated here, so GetExtension<IAppleExtensions> is only
            // requested on iPhone.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var apple = Player.Instance.InAppManager.ExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions(RestorationFinished);
            }
        }

        private void RestorationFinished(bool success)
        {
            Debug.Log("Restoration success : " + success);
        }
    }
}
