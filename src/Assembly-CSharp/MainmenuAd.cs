/*
 * Each time the menu is enabled it shows a bottom banner. After the first launch it also shows a
 * native ad and a MainMenu interstitial.
 */
using UnityEngine;
public class MainmenuAd : MonoBehaviour {
   
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        AdsManager.ShowBanner((int)BannerType.BOTTOM_CENTER);

        if (GameManager.Instance.FirstLaunch)
        {
            GameManager.Instance.FirstLaunch = false;
        }
        else
        {
            AdsManager.ShowRavenNativeAd();
            AdsManager.ShowAdvertisement((int)AdType.ADS_INTERSTITIAL, "MainMenu");
        }
    }
}
