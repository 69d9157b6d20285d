/*
 * Shows up to three rating pop-ups over the life of the save. A once-a-second loop waits a fixed
 * delay after the scene starts, then needs both an unlocked ore level and an 8 hour gap since the
 * last pop-up. Each showing raises the player's displayed count and stamps the time, which the
 * next check reads. The loop ends once the count reaches 3, either from showings here or from
 * RatingPupUpDisplay sending the player to the store.
 */
using Crusher.Core;
using Crusher.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RatingPupUpController : MonoBehaviour
{
    public RatingPupUpDisplay popUpDisplayScript;

    private DateTime enterGameTime;

    private List<int> ratingPopUpsLevelRequirements;

    // Use this for initialization
    void Start()
    {
        enterGameTime = DateTime.Now;

        // Entry n is the ore level needed for pop-up n, indexed by how many pop-ups have been
        // shown.
        ratingPopUpsLevelRequirements = new List<int>();
        ratingPopUpsLevelRequirements.Add(Consts.FirstPopUpLevel);
        ratingPopUpsLevelRequirements.Add(Consts.SecondPopUpLevel);
        ratingPopUpsLevelRequirements.Add(Consts.ThirdPopUpLevel);

        if (Player.Instance.ratePopUpsDisplayedNumber < 3)
        {
            StartCoroutine(PopUpCheck());
        }
    }

    IEnumerator PopUpCheck()
    {
        while (Player.Instance.ratePopUpsDisplayedNumber < 3)
        {
            // Nothing shows until the configured delay has passed since this component's Start.
            if (enterGameTime.AddSeconds(Consts.RatingPopUpDelayInSeconds) < DateTime.Now)
            {
                bool validLevel = true;

                bool levelRequirementFulfilled = CheckLevelRequirement();
                if (!levelRequirementFulfilled)
                {
                    validLevel = false;
                }

                bool breakRequirementFulfilled = CheckBreakRequrement();
                if (!breakRequirementFulfilled)
                {
                    validLevel = false;
                }

                if (validLevel && popUpDisplayScript != null)
                {
                    popUpDisplayScript.DisplayRatingPopUp();

                    Player.Instance.ratePopUpsDisplayedNumber += 1;

                    Player.Instance.lastPopUpDisplayed = DateTime.Now;
                }
            }

            // After a showing the 8 hour gap blocks the next one, so the per-second polling cannot
            // show two in a row.
            yield return new WaitForSeconds(1);
        }
    }

    private bool CheckLevelRequirement()
    {
        var lastUnlockedIndex = Player.Instance.AllAvailableOres.IndexOf(Player.Instance.LastUnlockedOre);
        // The loop only runs while the count is below 3, so the index stays between 0 and 2. The
        // requirement counts ores from 1, so a requirement of 3 needs the ore at index 2 unlocked.
        return lastUnlockedIndex >= ratingPopUpsLevelRequirements[Player.Instance.ratePopUpsDisplayedNumber] - 1;
    }

    private bool CheckBreakRequrement()
    {
        // Passes once at least 8 hours have gone by since the stored last showing time.
        return Player.Instance.lastPopUpDisplayed.AddHours(8) <= DateTime.Now;
    }
}
