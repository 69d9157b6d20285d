/*
 * Settings panel that wires UI controls to the shared Player singleton. Start copies the stored
 * volume and vibration state into the slider and toggle, then registers listeners so later changes
 * flow back into Player. Link buttons open external pages, and some also add one to the Journal
 * "Discovery" count and finish a WheelCondition. The vibration toggle decides which of two images
 * is shown.
 */
using GameGrind;
using Crusher.Core;
using Crusher.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GeneralScripts {
    public class Settings : MonoBehaviour {
 
    public Button soundButton;
    public Button facebook;
    public Button instagram;
    public Button youtube;
  
    public Button idleWorldAtom;
    public Button idleWorld;
    public Button idleCastle;
    
    public Slider soundsSlider;
    public Toggle vibrationToggle;

    public Image toggleOnImage;
    public Image toggleOffImage;
    
    public RectTransform moreGames;
  
    // Start is called before the first frame update
    void Start()
    {
        soundButton.onClick.AddListener(Mute);
        
        facebook.onClick.AddListener(OpenFacebook);
        instagram.onClick.AddListener(OpenInstagram);
        youtube.onClick.AddListener(OpenYoutube);
        
        idleWorldAtom.onClick.AddListener(OpenIdleWorldAtom);
        idleWorld.onClick.AddListener(OpenIdleWorld);
        idleCastle.onClick.AddListener(OpenIdleCastle);

        // The value is assigned before the listener is attached, so loading the stored volume does
        // not write it back through ValueChangeCheck.
        soundsSlider.value = Player.Instance.Volume;
        soundsSlider.onValueChanged.AddListener(a => { ValueChangeCheck(); });

        // Same ordering as the slider: the stored state is applied first, and SetUpToggleImage is
        // called directly because no listener would run yet.
        vibrationToggle.isOn = Player.Instance.vibrationEnabled;
        SetUpToggleImage();
        
        vibrationToggle.onValueChanged.AddListener(a =>
        {
            VibrationToggleChanged();
        });


        // The more-games section is hidden only on the iPhone player; every other platform shows
        // it.
        moreGames.gameObject.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
    }

    void Mute()
    {
        var cameraAudio = Camera.main.GetComponent<AudioSource>();
        // Setting the slider value below fires onValueChanged when the value changes, so
        // ValueChangeCheck also saves 0 into Player.Volume.
        cameraAudio.volume = 0;
        soundsSlider.value = 0;
    }
    
    void OpenFacebook()
    {
        Application.OpenURL ("https://www.facebook.com/ExampleGamePage/");
        Player.Instance.FinishCondition(WheelCondition.FacebookLink);
    }
    
    void OpenInstagram()
    {
        Application.OpenURL ("https://www.instagram.com/example_games/");
    }
    void OpenYoutube()
    {
        Application.OpenURL ("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
    
    

    void OpenIdleWorldAtom()
    {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.idleuniverseatom");
        
        Journal.Increment("Discovery", 1);
        // Shares IdleWorldLink with OpenIdleWorld, so either button completes the same condition.
        Player.Instance.FinishCondition(WheelCondition.IdleWorldLink);
    }
    
    void OpenIdleWorld()
    {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.idleuniverse");
        
        Journal.Increment("Discovery", 1);
        Player.Instance.FinishCondition(WheelCondition.IdleWorldLink);
    }

    void OpenIdleCastle()
    {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.idlecastle");
        
        Journal.Increment("Discovery", 1);
        Player.Instance.FinishCondition(WheelCondition.IdleCastleLink);
    }

    public void ValueChangeCheck()
    {
        Crusher.Core.Player.Instance.Volume =soundsSlider.value ;
    }

        public void VibrationToggleChanged()
        {
            Player.Instance.vibrationEnabled = vibrationToggle.isOn;
            SetUpToggleImage();
            Debug.Log("vibrations :" + Player.Instance.vibrationEnabled);
        }

        void SetUpToggleImage()
        {
            // Exactly one of the two images is active at a time, matching isOn.
            toggleOffImage.gameObject.SetActive(!vibrationToggle.isOn);
            toggleOnImage.gameObject.SetActive(vibrationToggle.isOn);
        }
       
    }
}
