/*
 * A breakable chest with a sprite picked by ore name. Enough Tooth-tagged collisions destroy it. A
 * click on it collects it instead: it adds a numbered Chest to the Player singleton, spawns a
 * reskinned collectedChest and removes the refine from the linked generator.
 */
using Crusher.Core;
using System.Collections.Generic;
using UnityEngine;

public class RefineBox : MonoBehaviour
{

    public Item refine;
    public Crusher.OreGenerator oreGenerator;
    public string oreName;
    public SpriteRenderer sprRend;
    public GameObject collectedChest;
    /// <summary>
    /// Tooth hits needed to break the box; damageCount counts up from zero, so the 20th hit
    /// destroys it.
    /// </summary>
    private float chestStrenght = 20F;
    private float damageCount = 0;
	
    public void Display()
    {
        sprRend = GetComponentInChildren<SpriteRenderer>();
        // The path is built from oreName, so oreName must be set first; for example "Iron" loads
        // Chests/IronChest from Resources.
        sprRend.sprite = Resources.Load<Sprite>(string.Format("Chests/{0}Chest",oreName));
        
    }
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Vector3 touchPos = Camera.main.ScreenToWorldPoint(
                    new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y));

                Vector2 touchPoint = new Vector2(touchPos.x, touchPos.y);

                RaycastHit2D hit = Physics2D.Raycast
                    (touchPoint, Camera.main.transform.forward);

                if (hit.collider != null)
                {
                    GameObject touchedObj = hit.transform.gameObject;

                    if (touchedObj == this)
                    {
                        
                        CollectChest();

                    }
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A raycast along the camera's forward axis from the click's world point returns the
            // 2D collider under the cursor.
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 touchPoint = new Vector2(touchPos.x, touchPos.y);
            RaycastHit2D hit = Physics2D.Raycast
                (touchPoint, Camera.main.transform.forward);

            if (hit.collider != null)
            {
                GameObject touchedObj = hit.transform.gameObject;
                // Every box runs this check, but only the box whose own GameObject was hit
                // collects.
                if (touchedObj == this.gameObject)
                {
                    
                    CollectChest();
                   
                }
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag == "Tooth")
        {
            damageCount++;
            if (damageCount >= chestStrenght)
            {
                // Breaking removes the box without recording a chest or changing the generator.
                Destroy(gameObject);
            }
        } 
    }
    private void CollectChest()
    {
        Player player = Player.Instance;
        Chest chest = new Chest();
        chest.item = refine;
        chest.oreName = oreName;
        // The player's counter gives the chest its number and is then incremented, so the next
        // chest gets the following number.
        chest.chestNumber = player.chestNumber;
        player.chestNumber++;
        player.PlayerChests.Add(chest);
        GameObject collectedCh = Instantiate(collectedChest);
        collectedCh.GetComponent<ReSkinAnimation>().oreName = oreName;

        if (oreGenerator != null)
        {
            oreGenerator.possibleRefines.Remove(refine);
        }

        Destroy(gameObject);
    }
}
