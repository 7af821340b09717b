using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Sits on the privacy policy link button in the about window.
    /// </summary>
    public class PrivacyPolicyLink : MonoBehaviour
    {
        public void OpenDataPrivacyUrl()
        {
            OutsideApp.OpenURL(Localization.GetLocalizedText("#privacy_policy_link", 0));
        }
    }
}
