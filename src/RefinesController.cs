using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The refines panel: the player's items, and one DragAndDropChest per chest the player holds. It
/// redraws when the panel opens and when a chest has given its item.
/// </summary>
public class RefinesController : MonoBehaviour
{
    public Transform itemsContent;
    public GameObject itemPrefab;
    public Transform chestsContent;
    public GameObject chestPrefab;

    private void OnEnable()
    {
        DisplayCurrentItems();
    }

    public void DisplayCurrentItems()
    {
        var player = Player.Instance;
        foreach (Transform child in itemsContent)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in chestsContent)
        {
            Destroy(child.gameObject);
        }
        foreach (var item in player.PlayerItems)
        {
            Instantiate(itemPrefab, itemsContent).GetComponent<Text>().text = item.name;
        }
        foreach (var chest in player.PlayerChests)
        {
            var view = Instantiate(chestPrefab, chestsContent).GetComponent<DragAndDropChest>();
            view.CurrentChest = chest;
            view.controller = this;
        }
    }
}
