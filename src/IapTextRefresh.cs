using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Shows the store's localized price of Iap on this text, once the store knows it.
    /// </summary>
    public class IapTextRefresh : MonoBehaviour
    {
        public IapPurchaser.IapPurchaseType Iap;

        private TextMesh _textMesh;

        private void Awake()
        {
            _textMesh = GetComponent<TextMesh>();
        }

        private void Update()
        {
            if (!IapPurchaser.IsInitialized())
            {
                return;
            }
            var product = IapPurchaser.StoreController.products.WithID(Iap.ToString());
            if (product != null && _textMesh.text != product.metadata.localizedPriceString)
            {
                _textMesh.text = product.metadata.localizedPriceString;
            }
        }
    }
}
