// Stand-in for the game kit (GDK): sound controller, ads, game manager, settings and in-app purchases.
// Nothing is played, shown or bought: each call prints one line of what it would do.
// The billing stand-in answers unpaid and restores nothing.
using System;

public enum SoundType { ButtonPressed, Shoot, CountDown, LevelFailed, LevelComplete, MenusMusic, GamePlayMusic }

public class GDK_SFXController
{
    public static GDK_SFXController Instance = new GDK_SFXController();

    public void PlaySingleSFX(SoundType sound) => Console.WriteLine("[sound] " + sound);
    public void PlayMusicLoop(SoundType music) => Console.WriteLine("[music] " + music);
    public void PauseMusicLoop() => Console.WriteLine("[music] paused");
}

public enum AdType { ADS_INTERSTITIAL }

public enum BannerType { BOTTOM_CENTER }

public static class AdsManager
{
    public static void ShowBanner(int position) => Console.WriteLine("[ad] banner shown at " + (BannerType)position);
    public static void HideBanner() => Console.WriteLine("[ad] banner hidden");
    public static void ShowRavenNativeAd() => Console.WriteLine("[ad] native ad shown");
    public static void HideRavenNativeAd() => Console.WriteLine("[ad] native ad hidden");
    public static void ShowAdvertisement(int type, string placement) => Console.WriteLine("[ad] " + (AdType)type + " shown at " + placement);
}

public class GameManager
{
    public static GameManager Instance = new GameManager();

    // True until the main menu has shown once
    public bool FirstLaunch = true;

    public bool IsSFXControllerAvailable() => GDK_SFXController.Instance != null;
}

public static class GDKSettings
{
    public static bool AmazonDevice;

    public static bool IsAmazonDevice() => AmazonDevice;
    public static string GetMoreFunURL() => "https://play.google.com/store/apps/developer?id=ColourShooter";
    public static string GetRateUsURL() => "https://play.google.com/store/apps/details?id=com.colourshooter";
    public static string GetFacebookURL() => "https://www.facebook.com/colourshooter";
}

public class GDK_InAppController
{
    public enum PURCHASE_PRODUCT_ID { ID_PREMIUM }

    public static GDK_InAppController Instance = new GDK_InAppController();

    public void BuyInAppProduct(PURCHASE_PRODUCT_ID product) => Console.WriteLine("[billing] " + product + ": not paid, nothing unlocked");
    public void RestorePurchases() => Console.WriteLine("[billing] restore: no purchases to restore");
}
