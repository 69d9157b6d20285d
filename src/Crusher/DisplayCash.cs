/*
 * Keeps a TextMeshPro label refreshed with the player's money and crushed total in tonnes,
 * labelling the total "Crushed Pumpkin" and using the pumpkin tally when the current ore is named
 * "Pumpkin".
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Crusher.Core;

namespace Crusher
{
    public class DisplayCash : MonoBehaviour
    {
        private TextMeshProUGUI currentText;
        
        private void Start()
        {
            currentText = GetComponent<TextMeshProUGUI>();
            // The loop never exits, so this coroutine runs until the object is destroyed or
            // deactivated.
            StartCoroutine(Display());
        }

        IEnumerator Display()
        {
            while (true)
            {
                if (Player.Instance.CurrentOre.name == "Pumpkin")
                {
                    // Dividing by 1000 gives tonnes (assuming a kilogram count), formatted to
                    // three decimals with separators: 1234567 shows as "1,234.567".
                    double tonnes = Player.Instance.pumpkinCrushedAmount / 1000d;
                    currentText.text = string.Format("<sprite=\"gold_coin\" index=0> <size=100%>{0}\n<size=70%>Crushed Pumpkin: {1} <size=40%>T",
                        Player.Instance.playerMoney.ToString(),
                        string.Format("{0:#,0.000}", tonnes));
                }
                else
                {
                    double tonnes = Player.Instance.crushedAmount / 1000d;
                    currentText.text = string.Format("<sprite=\"gold_coin\" index=0> <size=100%>{0}\n<size=70%>{1} <size=40%>T",
                        Player.Instance.playerMoney.ToString(),
                        string.Format("{0:#,0.000}", tonnes));
                }
                // Redrawing every 0.1 s rather than every frame limits string rebuilds.
                yield return new WaitForSeconds(0.1f);              
            }
        }
    }
}
