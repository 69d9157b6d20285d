/*
 * Picks the phone or tablet layout at start: only Android and iOS screens with a diagonal above
 * 6.5 inches get the tablet setup.
 */
using UnityEngine;

public class PlatformAdjuster : MonoBehaviour
{
    public GameObject phoneSetup;
    public GameObject tabletSetup;

    // Start is called before the first frame update
    void Start()
    {
        bool isMobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        bool isLargeDevice = isMobile && DeviceDiagonalSizeInInches() > 6.5f;

        if(isLargeDevice)
        {
            tabletSetup.SetActive(true);
            phoneSetup.SetActive(false);
        }
        else
        {
            tabletSetup.SetActive(false);
            phoneSetup.SetActive(true);
        }
    }

    public static float DeviceDiagonalSizeInInches()
    {
        float screenWidth = Screen.width / Screen.dpi;
        float screenHeight = Screen.height / Screen.dpi;
        // Pixels over dpi give inches; e.g. 1080x2340 at 400 dpi gives 2.7 and 5.85, about 6.44
        // diagonal, so phone. A dpi of 0 makes the float division infinite, which counts as large.
        float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        Debug.Log("Getting device inches: " + diagonalInches);

        return diagonalInches;
    }
}
