/*
 * Runs a turbo meter that drains while the turbo button is held and refills while it is released.
 * While charge remains, it sets the wheel rotator's TurboModifier to Wheel.TurboPower. onPress and
 * onRelease switch turboHold and Player.TurboActive, and Update does the rest each frame. When the
 * meter empties during a hold, Update calls onRelease itself, so turbo stays off until the next
 * press.
 */
using Crusher.Core;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

public class TurboController : MonoBehaviour
{
    public Slider turboBar;
    public Crusher.WheelRotator rotator;
    public Button button;
    public GameObject fireEffect;
    public ParticleSystem intesifyParticles;
    /// <summary>
    /// Seconds of turbo left, kept between 0 and Wheel.TurboTime; it starts full.
    /// </summary>
    private float turboLeftTime;
    private bool turboHold;
    private float currentVibDur;
    private float vibrationDuration = 0.8f;

    // Start is called before the first frame update
    void Start()
    {
        turboLeftTime = Player.Instance.Wheel.TurboTime;
    }

    // Update is called once per frame
    void Update()
    {
        var player = Player.Instance;
        // Once the button is active this branch is skipped, so the button and bar appear when
        // TurboAvailable becomes true and are never hidden here.
        if (!button.gameObject.activeInHierarchy)
        {
            button.gameObject.SetActive(player.TurboAvailable);
            turboBar.gameObject.SetActive(player.TurboAvailable);
        }
        var wheel = player.Wheel;
        // The bar shows the remaining fraction: 1.5 s left of a 3 s TurboTime gives 0.5.
        turboBar.value = turboLeftTime / wheel.TurboTime;
        if (turboHold)
        {
            turboLeftTime -= Time.deltaTime;
            if (turboLeftTime < 0)
            {
                turboLeftTime = 0;
            }
            if (turboLeftTime > 0)
            {
                ActivateTurbo();
            }
            else
            {
                DeactiveTurbo();
                onRelease();
            }

            currentVibDur += Time.deltaTime;
            // The haptic fires on every frame of the hold.
            MMVibrationManager.Haptic(HapticTypes.MediumImpact, Player.Instance.vibrationEnabled);
        }
        else
        {
            DeactiveTurbo();
            // TurboRechargeTime acts as seconds regained per second: at 0.5 with a 3 s TurboTime,
            // an empty meter takes 6 s to refill.
            turboLeftTime += wheel.TurboRechargeTime * Time.deltaTime;
            if (turboLeftTime > wheel.TurboTime)
            {
                turboLeftTime = wheel.TurboTime;
            }
        }
    }


    public void onPress()
    {
        Player.Instance.TurboActive = true;
        turboHold = true;
    }

    public void onRelease()
    {
        Player.Instance.TurboActive = false;
        turboHold = false;
        currentVibDur = 0;
    }

    void ActivateTurbo()
    {
        // Modifier and effects are only set when no boost is applied, so later frames of the same
        // hold do not restart the particles.
        if (rotator.TurboModifier <= 1f)
        {
            rotator.TurboModifier = Player.Instance.Wheel.TurboPower;
            EnableParticles();
            fireEffect.SetActive(true);
        }
    }

    void DeactiveTurbo()
    {
        // With a null rotator the comparison is false, and the modifier reset is skipped.
        if (rotator?.TurboModifier > 1f)
        {
            rotator.TurboModifier = 1f;
        }
        fireEffect.SetActive(false);
        DisableParticles();
    }


    void EnableParticles()
    {
        var emissionModule = intesifyParticles.emission;
        emissionModule.enabled = true;
    }

    void DisableParticles()
    {
        var emissionModule = intesifyParticles.emission;
        emissionModule.enabled = false;
    }
}
