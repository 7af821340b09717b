using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts
{
    public class UnityAdsInitializer : MonoBehaviour
    {
        private const string AndroidGameId = "YOUR_ANDROID_GAME_ID";
        private const string IosGameId = "YOUR_IOS_GAME_ID";

        public static void InitizalizeAds()
        {
            string gameId = null;
            #if (UNITY_IOS)
            gameId = IosGameId;
            #elif (UNITY_ANDROID)
            gameId = AndroidGameId;
            #endif

            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                Advertisement.Initialize(gameId, false);
            }
        }
    }
}
