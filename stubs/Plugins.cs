// Stand-ins for the ad network (RavenInteractive EasyMonetizer), the native share, rate and alert
// dialogs (VoxelBusters NativePlugins) and haptics (MoreMountains NiceVibrations).
// Nothing is shown or felt: each call prints one line of what it would do.
using System;

namespace RavenInteractive.EasyMonetizer
{
    public class EasyMonetizer
    {
        public static EasyMonetizer Instance = new EasyMonetizer();
        public static event Action OnRewardedVideoCompleted;

        public bool IsRewardedVideoAvailable(int placement) => true;

        // The video plays to its end
        public void ShowRewardedVideoAd(int placement)
        {
            Console.WriteLine("[video] rewarded video played to the end");
            OnRewardedVideoCompleted?.Invoke();
        }

        public void ShowConsentDialogue() => Console.WriteLine("[dialog] privacy consent");
    }
}

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED, CANCELLED }

    public class ShareSheet
    {
        public string Text;
        public string URL;
    }

    public static class NPBinding
    {
        public static readonly Utility Utility = new Utility();
        public static readonly UI UI = new UI();
        public static readonly Sharing Sharing = new Sharing();
    }

    public class Utility
    {
        public readonly RateMyApp RateMyApp = new RateMyApp();
    }

    public class RateMyApp
    {
        public void AskForReviewNow() => Console.WriteLine("[dialog] native review prompt");
    }

    public class UI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
            // Popovers point at the last touch: nothing to place here
        }

        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onClosed)
        {
            Console.WriteLine("[dialog] " + title + ": " + message + " [" + button + "]");
        }
    }

    public class Sharing
    {
        // How the player leaves the share sheet
        public eShareResult result = eShareResult.CLOSED;

        public void ShowView(ShareSheet sheet, Action<eShareResult> onCompletion)
        {
            Console.WriteLine("[share] " + sheet.Text.Replace("\n", " / ") + " " + sheet.URL);
            onCompletion(result);
        }
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Success, Failure, LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Console.WriteLine("[haptic] " + type);
    }
}
