// Stand-in for the AdinCube ad service (global namespace, as the game uses it): prints what it is asked
// to show (`ad ...`). Interstitials are ready once initialised; a rewarded video is ready once fetched,
// and a shown one plays through: on the next frame AdinCubeRewardedEventManager raises OnAdCompleted,
// then OnAdHidden. After a rewarded video is shown, none is ready until the next Fetch.
using System;
using UnityEngine;

public static class AdinCube
{
    public static void SetAndroidAppKey(string appKey)
    {
        Console.WriteLine("ad app key " + appKey);
    }

    public static class Banner
    {
        public enum Size
        {
            Tablet
        }

        public enum Position
        {
            BottomCenter
        }

        public static void Load(Size size, Position position)
        {
        }

        public static void Show(Size size, Position position)
        {
            Console.WriteLine("ad banner show");
        }

        public static void Hide()
        {
            Console.WriteLine("ad banner hide");
        }
    }

    public static class Interstitial
    {
        private static bool ready;

        public static void Init()
        {
            ready = true;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            Console.WriteLine("ad interstitial show");
        }
    }

    public static class Rewarded
    {
        private static bool ready;

        public static void Fetch()
        {
            ready = true;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            if (!ready)
            {
                return;
            }
            ready = false;
            Console.WriteLine("ad rewarded show");
            EngineHost.Post(AdinCubeRewardedEventManager.PlayThrough);
        }
    }

    public static class UserConsent
    {
        public static void SetAccepted()
        {
            Console.WriteLine("ad consent accepted");
        }
    }
}

public static class AdinCubeRewardedEventManager
{
    public static event Action OnAdCompleted;
    public static event Action OnAdHidden;

    internal static void PlayThrough()
    {
        if (OnAdCompleted != null)
        {
            OnAdCompleted();
        }
        if (OnAdHidden != null)
        {
            OnAdHidden();
        }
    }
}
