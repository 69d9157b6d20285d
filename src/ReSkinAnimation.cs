using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The collected-chest animation: shows the chest of its ore, then goes away.</summary>
public class ReSkinAnimation : MonoBehaviour
{
    public string oreName;
    public float duration = 1.5f;

    private IEnumerator Start()
    {
        GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Chests/{0}Chest", oreName));
        GetComponent<Text>().text = string.Format("{0} chest", oreName);
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
