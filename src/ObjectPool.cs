/*
 * Pools ore objects in three lists by size, handing out an inactive one or instantiating a new
 * one. Big ores come from the current ore's prefab. Medium prefabs are taken from the first big
 * instance's OreBreak remains, and small prefabs from the first medium instance's remains, so a
 * size's prefabs exist only after a larger ore has been created. ChangePooledResource must run
 * first to set the big prefab, and it destroys every pooled object whenever the ore changes.
 */
using Crusher;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    public enum OreSize
    {
        SMALL_ORE,
        MEDIUM_ORE,
        BIG_ORE
    }

    private const int _BigOreHarcap = 6;

    private List<GameObject> _BigOres = new List<GameObject>();
    private List<GameObject> _MediumOres = new List<GameObject>();
    private List<GameObject> _SmallOres = new List<GameObject>();
    private GameObject _BigOrePrefab;
    private List<GameObject> _MediumOrePrefab;
    private List<GameObject> _SmallOrePrefab;
    private int _MediumListIterator;
    private int _SmallListIterator;
    private bool _CleaningPool;

    private void Awake()
    {
        _BigOres = new List<GameObject>();
        _MediumOres = new List<GameObject>();
        _SmallOres = new List<GameObject>();
        _MediumOrePrefab = new List<GameObject>();
        _SmallOrePrefab = new List<GameObject>();
        _SmallListIterator = 0;
        _MediumListIterator = 0;
    }

    /// <summary>
    /// True once ChangePooledResource has set a big-ore prefab.
    /// </summary>
    public bool PoolStateValid
    {
        get
        {
            return _BigOrePrefab != null;
        }
    }

    /// <summary>
    /// The function looks for an inactive ore in total of all the ones we have prepared.
    /// If we cannot find one, we instantiate a new one if we haven't exceeded the object limit.
    /// </summary>
    /// <returns>
    /// Returns a inactive gameobject which we can enable for further usage
    /// </returns>
    public GameObject GetObjectFromPool(OreSize size)
    {
        // While the pool is being rebuilt, no object is handed out and callers get null.
        if (_CleaningPool)
        {
            return null;
        }

        List<GameObject> gameObjectList = size == OreSize.BIG_ORE ? _BigOres : size == OreSize.MEDIUM_ORE ? _MediumOres : _SmallOres;
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            // OreBreak and OreDebris deactivate their objects when done, which frees them for
            // reuse here.
            if (!gameObjectList[i].activeInHierarchy)
            {
                return gameObjectList[i];
            }
        }

        return ExpandPool(size);
    }

    /// <summary>
    /// Expands Pool
    /// </summary>
    /// <returns>Prefab instance</returns>
    GameObject ExpandPool(OreSize size)
    {
        GameObject oreGO = null;

        if (size == OreSize.BIG_ORE)
        {
            // Big ores stop growing at OreGenerator's maxItemsCount, and past that limit this
            // returns null.
            if (_BigOres.Count < OreGenerator.Instance.maxItemsCount)
            {
                oreGO = Instantiate(_BigOrePrefab);
                _BigOres.Add(oreGO);
                //fill up medium prefabs list
                if (_MediumOrePrefab.Count <= 0)
                {
                    OreBreak oreBreak = oreGO.GetComponent<OreBreak>();
                    for (int i = 0; i < oreBreak.remains.Length; i++)
                    {
                        _MediumOrePrefab.Add(oreBreak.remains[i]);
                    }
                }
            }
        }
        if (size == OreSize.MEDIUM_ORE)
        {
            oreGO = Instantiate(_MediumOrePrefab[_MediumListIterator]);
            _MediumOres.Add(oreGO);
            // Medium instances cycle through the prefabs; with three prefabs the index goes 0, 1,
            // 2, 0.
            _MediumListIterator = (_MediumListIterator + 1 >= _MediumOrePrefab.Count) ? 0 : _MediumListIterator + 1;

            if (_SmallOrePrefab.Count <= 0)
            {
                OreBreak oreBreak = oreGO.GetComponent<OreBreak>();
                for (int i = 0; i < oreBreak.remains.Length; i++)
                {
                    _SmallOrePrefab.Add(oreBreak.remains[i]);
                }
            }
        }
        if (size == OreSize.SMALL_ORE)
        {
            oreGO = Instantiate(_SmallOrePrefab[_SmallListIterator]);
            _SmallOres.Add(oreGO);
            _SmallListIterator = (_SmallListIterator + 1 >= _SmallOrePrefab.Count) ? 0 : _SmallListIterator + 1;
        }

        return oreGO;
    }

    /// <summary>
    /// pool doesn't feeling valid until first ore object is created
    /// </summary>
    /// <param name="ore">Current Ore</param>
    public void ChangePooledResource(Ore ore)
    {
        if (ore == null)
        {
            return;
        }

        _CleaningPool = true;

        _BigOrePrefab = ore.bigOre;
        // The prefab lists are cleared so the next big and medium instances refill them from the
        // new ore.
        _MediumOrePrefab.Clear();
        _SmallOrePrefab.Clear();
        _MediumListIterator = 0;
        _SmallListIterator = 0;

        //destroy instantiated ones
        for (int i = 0; i < _SmallOres.Count; i++)
        {
            Destroy(_SmallOres[i].gameObject);
        }

        for (int i = 0; i < _MediumOres.Count; i++)
        {
            Destroy(_MediumOres[i].gameObject);
        }

        for (int i = 0; i < _BigOres.Count; i++)
        {
            Destroy(_BigOres[i].gameObject);
        }

        // Fresh lists replace the old ones so the destroyed objects are never searched again.
        _BigOres = new List<GameObject>();
        _MediumOres = new List<GameObject>();
        _SmallOres = new List<GameObject>();

        _CleaningPool = false;
    }
}
