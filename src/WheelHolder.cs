/*
 * Swaps the sprites of a wheel's shield, arm, fire overlay and teeth at runtime. Awake records the
 * sprites assigned in the scene as defaults, and ChangeWheelGraphics applies new ones with those
 * defaults as fallbacks. Teeth registered through AddTooth follow the current tooth sprite.
 */
using Crusher;
using System.Collections.Generic;
using UnityEngine;

public class WheelHolder : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _WheelShield;

    [SerializeField]
    private SpriteRenderer _WheelArm;

    [SerializeField]
    private SpriteRenderer _FireAdd;

    [SerializeField]
    private Sprite _DefaultTooth;

    [SerializeField]
    private ToothSpawner _Spawner;

    private Sprite _CurrentTooth;
    private Sprite _DefaultShield;
    private Sprite _DefaultArm;
    private Sprite _DefaultFire;
    private List<SpriteRenderer> _Teeth;


    /// <summary>
    /// Must run before AddTooth or ChangeWheelGraphics, since it creates the teeth list.
    /// </summary>
    void Awake()
    {
        _CurrentTooth = _DefaultTooth;
        _DefaultArm = _WheelArm.sprite;
        _DefaultFire = _FireAdd.sprite;
        _DefaultShield = _WheelShield.sprite;
        _Teeth = new List<SpriteRenderer>();
    }

    private void Start()
    {
        _Spawner.Init();
    }

    /// <summary>
    /// The shield is assigned even when null, while a null arm, fire or tooth restores the default.
    /// Registered teeth change now, and later teeth take the stored sprite.
    /// </summary>
    public void ChangeWheelGraphics(Sprite shield, Sprite fireAdd = null, Sprite wheelArm = null, Sprite tooth = null)
    {
        Debug.Log("Changing wheel graphics");
        _WheelShield.sprite = shield;
        _WheelArm.sprite = (wheelArm == null) ? _DefaultArm : wheelArm;
        _FireAdd.sprite = (fireAdd == null) ? _DefaultFire : fireAdd;

        var currentTooth = (tooth == null) ? _DefaultTooth : tooth;

        if (_Teeth.Count > 0)
        {
            for (int i = 0; i < _Teeth.Count; i++)
            {
                _Teeth[i].sprite = currentTooth;
            }
        }

        _CurrentTooth = currentTooth;
    }

    public void AddTooth(SpriteRenderer tooth)
    {
        tooth.sprite = _CurrentTooth;
        _Teeth.Add(tooth);
    }

    /// <summary>
    /// Forgets the renderers without changing their sprites.
    /// </summary>
    public void ClearTeethCollection()
    {
        _Teeth.Clear();
    }
}
