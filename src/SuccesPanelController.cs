using UnityEngine;
using UnityEngine.UI;

/// <summary>The forge's success panel: shows the item made.</summary>
public class SuccesPanelController : MonoBehaviour
{
    public Item successItem;
    public Text itemName;

    public void MyStart()
    {
        itemName.text = successItem.name;
    }
}
