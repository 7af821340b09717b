/*
 * Opens outside web pages and store pages. It picks the store from the running platform and reads
 * every link from localized text keys, so the targets come from localization data.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class OutsideApp {
        public enum TypeOfStore { None, GooglePlay, AppStore }

        /// <summary>
        /// The key is built from the lowercased enum name, for example "#store_name_googleplay" on
        /// Android and "#store_name_none" on other platforms.
        /// </summary>
        public static string CurrentStoreLocalizedName() {
            return Localization.GetLocalizedText("#store_name_" + GetCurrentStoreType().ToString().ToLower(), 0);
        }

        /// <summary>
        /// Only Android and iOS players map to a store; the editor, desktop and WebGL get None.
        /// </summary>
        private static TypeOfStore GetCurrentStoreType() {
            if (Application.platform == RuntimePlatform.Android) {
                return TypeOfStore.GooglePlay;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                return TypeOfStore.AppStore;
            }
            return TypeOfStore.None;
        }

        private static void OpenURLWebGL(string url) {
            Application.OpenURL(url);
        }

        public static void OpenURL(string url) {
            if (!Platform.WebBuild()) {
                Application.OpenURL(url);
            }
            else {
                OpenURLWebGL(url);
            }
        }

        public static void GoToGameWebsite() {
            OpenURL(Localization.GetLocalizedText("#game_website", 0));
        }

        /// <summary>
        /// Falls back to the game website when there is no store, as in a desktop or web build.
        /// </summary>
        public static void GoToGamePageInStore() {
            var storeType = GetCurrentStoreType();
            if (storeType != TypeOfStore.None) {
                OpenURL(Localization.GetLocalizedText("#store_link_game_" + storeType.ToString().ToLower(), 0));
            }
            else {
                GoToGameWebsite();
            }
        }

        public static void GoToDeveloperWebsite() {
            OpenURL(Localization.GetLocalizedText("#developer_website", 0));
        }

        /// <summary>
        /// Uses the same fallback as the game page, going to the developer website.
        /// </summary>
        public static void GoToDeveloperPageInStore() {
            var storeType = GetCurrentStoreType();
            if (storeType != TypeOfStore.None) {
                OpenURL(Localization.GetLocalizedText("#store_link_developer_" + storeType.ToString().ToLower(), 0));
            }
            else {
                GoToDeveloperWebsite();
            }
        }

        public static void GoToDemoFeedbackForm() {
            OpenURL(Localization.GetLocalizedText("#form_link_demo_feedback", 0));
        }
    }
}
