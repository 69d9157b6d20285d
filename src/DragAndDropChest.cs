/*
 * Shows one chest as a UI tile. An unopened chest gets a priced open button, and paying marks it
 * opened and starts a countdown that redraws every second. Once the time drops below zero, the
 * chest's item joins the player's items, the chest leaves the player's list, the controller
 * redraws and the tile destroys itself.
 */
using System.Collections;
using Crusher;
using Crusher.Core;
using UnityEngine;
using UnityEngine.UI;

public class DragAndDropChest : DragAndDropItem {
    public RefinesController controller;
    public Text myText;
    public Text priceText;
    public Button openButton;
    public GameObject hammer;
    /// <summary>
    /// The setter reads oreName from the new value to load the icon, so assigning null throws;
    /// assign it before Start, which reads opened.
    /// </summary>
    public Chest CurrentChest {
        get => currentChest; set {
            currentChest = value;
            Image i = GetComponent<Image>();
            i.sprite = Resources.Load<Sprite>($"Chests/{currentChest.oreName}ChestIcon");
            i.preserveAspect = true;
        }
    }

    private Chest currentChest;
    int price;
    private new void Start()
    {
        player = Player.Instance;
        myText.gameObject.SetActive(CurrentChest.opened);
        openButton.gameObject.SetActive(!CurrentChest.opened);
        hammer.SetActive(CurrentChest.opened);
        if (!CurrentChest.opened) {
            openButton.onClick.AddListener(OpenChest);
            price = player.CalculateChestPrice(CurrentChest.chestNumber);
            priceText.text = $"OPEN CHEST FOR {price}";
        }
        else
        {
            StartCoroutine(CheckIfOpened());
        }
    }

    private Player player;
    void OpenChest() {
        // Money equal to the price is enough, and with less the click does nothing.
        if (price <= player.playerMoney) {
            player.playerMoney -= price;
            openButton.gameObject.SetActive(false);
            myText.gameObject.SetActive(true);
            CurrentChest.opened = true;
            hammer.SetActive(CurrentChest.opened);
            StartCoroutine(CheckIfOpened());
        }
    }

    IEnumerator CheckIfOpened() {
        while (true) {
            myText.text = $"{CurrentChest.timeToOpen/60}:{CurrentChest.timeToOpen%60}";
            // Reaching exactly zero does not yet grant the item, and destroying the object also
            // ends this coroutine.
            if (CurrentChest.timeToOpen < 0) {
                player.PlayerItems.Add(currentChest.item);
                player.PlayerChests.Remove(currentChest);
                controller.DisplayCurrentItems();
                Destroy(gameObject);
            }
            yield return new WaitForSeconds(1);
        }
    }
}
