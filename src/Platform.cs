/*
 * Answers platform questions from Unity's Application state, giving the rest of the game one place
 * to check the kind of build and which features it supports.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class Platform {
        public static bool InternetConnectionExists() {
            return (Application.internetReachability != NetworkReachability.NotReachable);
        }

        /// <summary>
        /// Complicated fonts are turned off only in WebGL builds.
        /// </summary>
        public static bool SupportsComplicatedFonts() {
            return (!WebBuild());
        }

        /// <summary>
        /// Notifications are enabled only on iOS players and in the editor.
        /// </summary>
        public static bool SupportsNotifications() {
            return (Application.platform == RuntimePlatform.IPhonePlayer || InEditor());
        }

        /// <summary>
        /// True for anything that is not an Android or iOS player, and also in the editor.
        /// </summary>
        public static bool PcBuild() {
            return (!MobileBuild() || InEditor());
        }

        public static bool WebBuild() {
            return (Application.platform == RuntimePlatform.WebGLPlayer);
        }

        public static bool WebDemoBuild() {
            return false;
        }

        public static bool MobileBuild() {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        }

        public static bool InEditor() {
            return Application.isEditor;
        }

        public static bool InEditMode() {
            return Application.isEditor && !Application.isPlaying;
        }

        /// <summary>
        /// iOS, tvOS and macOS players all count as Apple devices, so the restore purchases button
        /// also appears on macOS.
        /// </summary>
        public static bool IsAppleDevice() {
            return Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.tvOS ||
                Application.platform == RuntimePlatform.OSXPlayer;
        }

        public static bool SupportsRestorePurchasesButton() {
            return IsAppleDevice() || InEditor();
        }

        public static bool SupportsIapPurchases() {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || InEditor();
        }

        public static bool SupportsRateInStoreWindow() {
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || InEditor();
        }
    }
}
