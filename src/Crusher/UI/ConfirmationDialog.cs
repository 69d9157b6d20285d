/*
 * Shows one shared confirm/cancel dialog, reached through the static Instance set in Awake.
 * ShowDialog fills in the title, description and button labels, stores the two callbacks and
 * activates the dialog object. The button listeners added in Start then run those callbacks.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Crusher.UI
{
    public class ConfirmationDialog : MonoBehaviour
    {
        public Button acceptButton;
        public Button cancelButton;

        public Text acceptText;
        public Text cancelText;

        public Text dialogTitle;
        public TextMeshProUGUI dialogDescription;

        public GameObject dialog;

        public static ConfirmationDialog Instance;

        public Action AcceptAction { get; set; }
        public Action CancelAction { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        // Start is called before the first frame update
        private void Start()
        {
            acceptButton.onClick.AddListener(HandleAccept);
            cancelButton.onClick.AddListener(HandleCancel);
        }

        public void ShowDialog(string title, string description, Action acceptAction = null,
            Action cancelAction = null, string acceptButtonText = "Ok", string cancelButtonText = "Cancel")
        {
            dialogTitle.text = title;
            dialogDescription.text = description;
            // With no action given, each callback falls back to a lambda that only hides the
            // dialog, so a button press never has a null action to run.
            AcceptAction = acceptAction ?? (() => { dialog.SetActive(false); });
            CancelAction = cancelAction ?? (() => { dialog.SetActive(false); });
            acceptText.text = acceptButtonText;
            cancelText.text = cancelButtonText;
            dialog.SetActive(true);
        }

        private void HandleAccept()
        {
            AcceptAction();
            // Accept hides the dialog after its callback in every case, even when a custom
            // AcceptAction was given.
            dialog.SetActive(false);
        }

        private void HandleCancel()
        {
            // Nothing hides the dialog here: the default CancelAction does, but a custom one must
            // close it itself.
            CancelAction();
        }
    }
}
