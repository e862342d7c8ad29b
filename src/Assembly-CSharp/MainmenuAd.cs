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
        AdsManager.ShowBanner(0);

        if (GameManager.Instance.FirstLaunch)
        {
            GameManager.Instance.FirstLaunch = false;
        }
        else
        {
            AdsManager.ShowRavenNativeAd();
            AdsManager.ShowAdvertisement(0,"MainMenu");
        }
    }
}
