/*
 * Runs the forge screen: each enable picks the item the forge would make, each button press
 * advances a progress slider by one, and a full slider shows a success or fail panel. On success
 * the item joins the player's items and the refines views and success panel update. Two seconds
 * later the forge resets the slider and hides itself, so the next enable picks again.
 */
using Crusher.Common;
using Crusher.Core;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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

    /// <summary>
    /// The forge makes the result of the first recipe whose items the player holds and whose result
    /// the player doesn't hold yet.
    /// </summary>
    private void OnEnable()
    {
        var player = Player.Instance;
        var recipe = player.AllRecipes.FirstOrDefault(r => r.items.All(item => player.PlayerItems.Any(held => held.name == item.name))
            && player.PlayerItems.All(held => held.name != r.result.name));
        SuccessItem = recipe != null ? recipe.result : null;
    }

    private void HandleForgeProgress()
    {
        // While the result shows, a press changes nothing.
        if (progressSlider.value >= progressSlider.maxValue) return;
        // Each press adds one, so a slider running from 0 to a maxValue of 5 needs five presses.
        progressSlider.value++;

        if (progressSlider.value >= progressSlider.maxValue)
        {
            successPanel.SetActive(SuccessItem != null);
            failPanel.SetActive(SuccessItem == null);

            if (SuccessItem != null)
            {
                Player.Instance.PlayerItems.Add(SuccessItem);
                // Every RefinesController in the scene redraws so it lists the newly added item.
                foreach (var refines in FindObjectsOfType<RefinesController>())
                {
                    refines.DisplayCurrentItems();
                }

                var successPanelController = successPanel.GetComponent<SuccesPanelController>();

                successPanelController.successItem = SuccessItem;
                successPanelController.MyStart();
            }

            StartCoroutine(HideForge());
        }
    }

    private IEnumerator HideForge()
    {
        yield return new WaitForSeconds(2f);

        successPanel.gameObject.SetActive(false);
        failPanel.gameObject.SetActive(false);

        progressSlider.value = progressSlider.minValue;
        gameObject.SetActive(false);
    }
}
