/*
 * Wraps Unity Ads rewarded video. ShowVideoAd stores the requested reward in static fields, shows
 * the loading overlay, disables controls and starts the placement with HandleShowResult as its
 * callback. The callback removes the overlay and clears the showing flag. It then either grants
 * the reward through FinishWatchingAd or re-enables controls. Because the reward fields are static
 * and shared between the call and the callback, only one pending ad reward is tracked at a time.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts
{
    public class Ads
    {
        public enum AdRewardTypes
        {
            None = 0,
            DoubleGold,
            Revive
        }

        /// <summary>
        /// Placement id used by every readiness check, state query and show call.
        /// </summary>
        public const string RewardedVideoZoneId = "rewardedVideo";

        /// <summary>
        /// Set when the ad starts and read in FinishWatchingAd after the callback arrives.
        /// </summary>
        static AdRewardTypes AdRewardType = AdRewardTypes.None;
        static long AdRewardNumber;
        /// <summary>
        /// Set when an ad fails while there is no internet connection; nothing in this class clears
        /// it.
        /// </summary>
        public static bool LastAdFailedWithNoInternet;
        public static bool AdIsBeingShown;


        public static bool VideoAdReady()
        {
            return Advertisement.IsReady(RewardedVideoZoneId);
        }


        public static bool AdsNoFill()
        {
            return Advertisement.GetPlacementState(RewardedVideoZoneId) == PlacementState.NoFill;
        }


        /// <summary>
        /// Web demo builds never show ads. If the placement is not ready, only an error is logged
        /// and no state changes.
        /// </summary>
        public static void ShowVideoAd(AdRewardTypes adRewardType, long adRewardNumber = 0)
        {
            if (!Platform.WebDemoBuild())
            {
                if (VideoAdReady())
                {
                    GameGui.ShowLoadingOverlay();
                    AdIsBeingShown = true;

                    AdRewardType = adRewardType;
                    AdRewardNumber = adRewardNumber;
                    ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
                    Advertisement.Show(RewardedVideoZoneId, options);

                    DebugGame.Log("Video ad started");

                    if (Platform.InEditor())
                    {
                        GameGui.ShowSystemCursor();
                    }

                    // For a finished ad with a DoubleGold or Revive reward, FinishWatchingAd does
                    // not re-enable controls itself.
                    Gameplay.ControlsTemporaryDisabled = true;
                }
                else if (AdsNoFill())
                {
                    DebugGame.LogError("Showing video ad failed: no fill for ads");
                }
                else
                {
                    DebugGame.LogError("Showing video ad failed: no internet or ads are loading");
                }
            }
            else
            {
                DebugGame.ShowDemoMessage("#not_available_in_web_version");
            }
        }


        static void HandleShowResult(ShowResult result)
        {
            if (Platform.InEditor())
            {
                GameGui.HideSystemCursor();
            }
            GameGui.HideLoadingOverlay();
            AdIsBeingShown = false;

            // Finished grants the reward. Skipped and Failed release the revive-button lock and
            // restore controls without any reward.
            switch (result)
            {
                case ShowResult.Finished:
                    FinishWatchingAd();
                    break;
                case ShowResult.Skipped:
                    GameGui.LockAdReviveButtonAppearance = false;
                    Gameplay.ControlsTemporaryDisabled = false;
                    DebugGame.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    GameGui.LockAdReviveButtonAppearance = false;
                    if (!Platform.InternetConnectionExists())
                    {
                        LastAdFailedWithNoInternet = true;
                    }
                    Gameplay.ControlsTemporaryDisabled = false;
                    DebugGame.LogError("The ad failed to be shown.");
                    break;
            }
        }


        /// <summary>
        /// ForceStopPress cancels any input press held across the ad. DoubleGold adds
        /// Level.LastVictoryReward to gold without forcing a save, while Revive saves the WatchAd10
        /// progress immediately.
        /// </summary>
        static void FinishWatchingAd()
        {
            GameControls.ForceStopPress();

            switch (AdRewardType)
            {
                case AdRewardTypes.DoubleGold:
                    Achievements.AddProgress(1, false, true, Achievements.AchievementType.WatchAd10);

                    GameResources.ChangeGold(Level.LastVictoryReward, true, false);
                    GameGui.RefreshVictoryWindowReward(false, false);

                    Gameplay.RefreshVictoryWindowMainButtons();

                    Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.VictoryWindowDoubleGoldAnimation);
                    break;

                case AdRewardTypes.Revive:
                    Achievements.AddProgress(1, true, true, Achievements.AchievementType.WatchAd10);

                    Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.DefeatWindowReviveWithAds);
                    break;

                // A None reward grants nothing and only gives control back.
                default:
                    Gameplay.ControlsTemporaryDisabled = false;
                    break;
            }

            DebugGame.Log("Video ad shown. Reward — " + AdRewardType + (AdRewardNumber != 0 ? " (" + AdRewardNumber + ")" : string.Empty));
        }
    }
}
