using Crusher.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each press of the forge button fills the slider by one step. Reaching maxValue ends the forge.
/// </summary>
public class ForgeController : MonoBehaviour
{
    public Button forgeButton;
    public Slider progressSlider;
    public GameObject successPanel;
    public GameObject failPanel;

    public Item SuccessItem
    {
        get; set;
    }

    private void Start()
    {
        forgeButton.onClick.AddListener(HandleForgeProgress);
    }

    private void HandleForgeProgress()
    {
        progressSlider.value++;

        if (progressSlider.value >= progressSlider.maxValue)
        {
            // A null SuccessItem means the forge failed, so exactly one of the two panels is
            // shown.
            successPanel.SetActive(SuccessItem != null);
            failPanel.SetActive(SuccessItem == null);

            if (SuccessItem != null)
            {
                var successPanelController = successPanel.GetComponent<SuccesPanelController>();

                // The item must be set before MyStart, which displays it.
                successPanelController.successItem = SuccessItem;
                successPanelController.MyStart();
            }

            // The result stays visible for 2 seconds. Then the slider resets and the whole forge
            // hides.
            StartCoroutine(HideForger());
        }
    }

    private IEnumerator HideForger()
    {
        yield return new WaitForSeconds(2f);

        successPanel.gameObject.SetActive(false);
        failPanel.gameObject.SetActive(false);

        progressSlider.value = progressSlider.minValue;
        gameObject.SetActive(false);
    }
}
