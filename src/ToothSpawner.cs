using System.Collections.Generic;
using Crusher.Core;
using UnityEngine;

/// <summary>
/// Spawns the teeth around its wheel, one per Player.Wheel.ToothCount, sized by ToothSize, each handed
/// to the wheel's WheelHolder; after an upgrade changes either, it spawns them again.
/// </summary>
public class ToothSpawner : MonoBehaviour
{
    public float radius = 0.5f;

    private readonly List<GameObject> teeth = new List<GameObject>();
    private int toothCount;
    private float toothSize;

    public void Init()
    {
        SpawnTeeth();
    }

    private void Update()
    {
        var wheel = Player.Instance.Wheel;
        // Nothing respawns before the first SpawnTeeth. After it, a change in either value
        // rebuilds all the teeth.
        if (teeth.Count > 0 && (wheel.ToothCount != toothCount || wheel.ToothSize != toothSize))
        {
            foreach (var tooth in teeth)
            {
                Destroy(tooth);
            }
            // The holder is cleared before respawning so it does not keep the old teeth's
            // renderers beside the new ones.
            GetComponent<WheelHolder>().ClearTeethCollection();
            SpawnTeeth();
        }
    }

    private void SpawnTeeth()
    {
        var holder = GetComponent<WheelHolder>();
        teeth.Clear();
        toothCount = Player.Instance.Wheel.ToothCount;
        toothSize = Player.Instance.Wheel.ToothSize;
        for (int i = 0; i < toothCount; i++)
        {
            // Teeth are spaced evenly, e.g. 8 teeth at 45° apart; a count of zero spawns none.
            var angle = Quaternion.AngleAxis(360f / toothCount * i, Vector3.forward);
            var tooth = new GameObject("Tooth");
            tooth.tag = "Tooth";
            tooth.transform.SetParent(transform, false);
            tooth.transform.localPosition = angle * new Vector3(radius, 0, 0);
            tooth.transform.localRotation = angle;
            tooth.transform.localScale = new Vector3(toothSize, toothSize, 1);
            tooth.AddComponent<BoxCollider2D>();
            holder.AddTooth(tooth.AddComponent<SpriteRenderer>());
            teeth.Add(tooth);
        }
    }
}
