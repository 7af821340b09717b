/*
 * Reports player actions to Unity Analytics as custom events; each static method fills a
 * string-keyed parameter dictionary and passes it to Analytics.CustomEvent under a fixed event
 * name. PlayerId is read from the device identifier, and SetPlayerId hands it to Analytics as the
 * user id. In the editor, SendTestDataToIntegrate fires every event once with default arguments so
 * each event appears on the dashboard.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using static Assets.Scripts.Upgrades;
using static Assets.Scripts.Tutorial;

/// <summary>
/// Analytics events register
/// </summary>
namespace Assets.Scripts
{
    public class GameAnalytics : MonoBehaviour
    {
        public static string PlayerId = SystemInfo.deviceUniqueIdentifier;

        public static void SetPlayerId()
        {
            UnityEngine.Analytics.Analytics.SetUserId(PlayerId);
        }

        /// <summary>
        /// Only to verify Unity Analytics integrity
        /// </summary>
        public static void SendTestDataToIntegrate()
        {
            if (Platform.InEditor())
            {
                DebugGame.Log("Integrating with Unity Analytics Dashboard", false);

                UnityEngine.Analytics.Analytics.SetUserGender(Gender.Unknown);

                FinishTutorialStep();
                // With -2, -2 the label works out as world -1 and level "-1", giving "-1--1".
                CompleteLevel(-2, -2);
                BuyUpgrade();
                SpecialOfferEvent();
                FirstLevelEvent();
            }
        }
        /// <summary>
        /// Events of first level completion
        /// </summary>
        /// <param name="step"></param>
        public static void FirstLevelEvent(Level.LevelAnalyticsEventType? step = null)
        {
            var eventName = "FirstLevelEvent";

            Dictionary<string, object> paramters = new Dictionary<string, object>();
            // A null step turns into an empty string through Nullable ToString, so the default
            // call still sends a "step" key.
            paramters.Add("step", step.ToString());

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, paramters);
        }

        public static void SpecialOfferEvent(SpecialOffers.SpecialOfferAnalyticsEventType? step = null)
        {
            var eventName = "SpecialOfferEvent";

            Dictionary<string, object> paramters = new Dictionary<string, object>();
            paramters.Add("step", step.ToString());

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, paramters);
        }

        public static void FinishTutorialStep(TutorialSteps? step = null)
        {
            var eventName = "FinishTutorialStep";

            Dictionary<string, object> paramters = new Dictionary<string, object>();
            paramters.Add("step", step.ToString());

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, paramters);
        }

        public static void CompleteLevel(int world, int level)
        {
            string levelName = string.Empty;
            // Level indices are zero-based; 9, 10 and 11 get Roman numerals, and any other index
            // is shown one higher, e.g. 3 becomes "4".
            if (level == 9)
            {
                levelName = "I";
            }
            else if (level == 10)
            {
                levelName = "II";
            }
            else if (level == 11)
            {
                levelName = "III";
            }
            else
            {
                levelName = (level + 1).ToString();
            }
            // World is also shown one-based, so world 0 with level 10 gives "1-II".
            string lvlName = (world + 1) + "-" + levelName;
            // Only world -1 with level 0 is tagged, and it renders as "0-1 (Tutorial)".
            if (world == -1 && level == 0)
            {
                lvlName += " (Tutorial)";
            }

            var eventName = "CompleteLevel";

            Dictionary<string, object> paramters = new Dictionary<string, object>();
            paramters.Add("levelName", lvlName);

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, paramters);
        }

        public static void BuyUpgrade(UpgradeType? upgradeType = null, int upgradeLevel = -1)
        {
            var eventName = "BuyUpgrade";

            Dictionary<string, object> paramters = new Dictionary<string, object>();
            // A null upgrade type is sent as an empty string.
            paramters.Add("upgrade_type", upgradeType.ToString());
            // The level is sent as an int, so the default -1 arrives as a number, not text.
            paramters.Add("upgrade_level", upgradeLevel);

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, paramters);
        }
    }
}
