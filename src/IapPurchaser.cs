/*
 * Registers each IapPurchaseType name as a Unity IAP product, starts purchases and restores, and
 * applies what a completed purchase gives. The constructor passes itself as the store listener.
 * OnInitialized then sets the two static fields that IsInitialized checks, so purchases and
 * restores are refused until it has run. A paid purchase reaches ProcessPurchase, which grants the
 * reward, records it in Main.PlayerState and saves. A refused or failed purchase of a known
 * product reaches PurchaseFinished through BuyProductId or OnPurchaseFailed, which clears the
 * button's loading flag.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts
{
    /// <summary>
    /// In-app purchases through Unity IAP: every IapPurchaseType is a store product of the same
    /// id. Main.IapPurchaser is made in the load chain.
    /// </summary>
    public class IapPurchaser : IStoreListener
    {
        // Names are the store product ids; the values index GameGui's IAP button arrays.
        public enum IapPurchaseType
        {
            gold2,
            gold5,
            gold10,
            gold25,
            gold100,
            specialoffer_upgradespack2,
            specialoffer_revivepack1a,
            revive1a,
            topskin_shinobicosplay2,
            topskin_cyborgplate2,
            topskin_dragonbornhelmet2
        }

        /// <summary>
        /// Public so price labels can read product data; it stays null until OnInitialized runs,
        /// and OnInitializeFailed leaves it null.
        /// </summary>
        public static IStoreController StoreController;
        private static IExtensionProvider _storeExtensionProvider;

        public IapPurchaser()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (IapPurchaseType iap in Enum.GetValues(typeof(IapPurchaseType)))
            {
                // A product that unlocks a top skin is registered as non-consumable, so it is
                // owned once; gold, revives and packs are consumable and can be bought again.
                builder.AddProduct(iap.ToString(), TopSkin(iap) != null ? ProductType.NonConsumable : ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public static bool IsInitialized()
        {
            return StoreController != null && _storeExtensionProvider != null;
        }

        public void BuyProductId(IapPurchaseType iap)
        {
            // A null product means the store isn't ready or has no such id. In that case, or when
            // the product can't be bought, no purchase starts and no store callback follows, so
            // the loading flag is cleared at once.
            var product = IsInitialized() ? StoreController.products.WithID(iap.ToString()) : null;
            if (product != null && product.availableToPurchase)
            {
                DebugGame.Log("Purchasing " + iap, false);
                StoreController.InitiatePurchase(iap.ToString());
            }
            else
            {
                DebugGame.Log("Purchase of " + iap + " failed: the store is not ready or has no such product", false);
                PurchaseFinished(iap);
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                DebugGame.Log("Restore purchases failed: the store is not ready", false);
                return;
            }
            // Only the result is logged here; the callback grants nothing.
            _storeExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
                DebugGame.Log("Restore purchases " + (result ? "finished" : "failed"), false));
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            StoreController = controller;
            _storeExtensionProvider = extensions;
            DebugGame.Log("In-app purchases initialized", false);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            DebugGame.Log("In-app purchases failed to initialize: " + error, false);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            IapPurchaseType iap;
            // The id is mapped back to the enum by name, matching the iap.ToString() ids
            // registered in the constructor.
            if (!Enum.TryParse(args.purchasedProduct.definition.id, out iap))
            {
                DebugGame.LogError("Unknown product purchased: " + args.purchasedProduct.definition.id, false);
                // Complete tells the store the transaction is finished even though nothing was
                // granted or recorded.
                return PurchaseProcessingResult.Complete;
            }

            // Granting and recording come before the one save, so the reward and the purchase are
            // stored together. PurchasedIaps and IapPurchasesDates are appended as a pair, so
            // entry i of each belongs to the same purchase.
            Grant(iap);
            Main.PlayerState.PurchasedIaps.Add(iap);
            Main.PlayerState.IapPurchasesDates.Add(DateTime.UtcNow.Ticks);
            PlayerState.Save("iap purchased: " + iap, true);
            Sounds.PlaySound(Sounds.Library.EffectBuyIap, Sounds.SoundPriority.Critical);
            PurchaseFinished(iap);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            DebugGame.Log("Purchase of " + (product == null ? "unknown product" : product.definition.id) + " failed: " + failureReason, false);
            IapPurchaseType iap;
            if (product != null && Enum.TryParse(product.definition.id, out iap))
            {
                PurchaseFinished(iap);
            }
        }

        /// <summary>
        /// The first matching branch picks the reward: positive gold from Balance, the revive, the
        /// upgrades pack, the revives pack, or a top skin. The bank is refreshed in every case,
        /// even when no branch matches.
        /// </summary>
        private static void Grant(IapPurchaseType iap)
        {
            var topSkin = TopSkin(iap);
            if (Balance.GoldAmountFromIap(iap) > 0)
            {
                GameResources.ChangeGold(Balance.GoldAmountFromIap(iap), false, true);
            }
            else if (iap == IapPurchaseType.revive1a)
            {
                GameGui.LockIapButtonAppearance[(int)iap] = true;
                Achievements.AddProgress(1, true, true, Achievements.AchievementType.ReviveByIap1);
                Main.DelayedMethods.ExecuteMethod(DelayedMethodsScript.MethodTypes.DefeatWindowReviveWithIap);
            }
            else if (iap == IapPurchaseType.specialoffer_upgradespack2)
            {
                // Each index from 0 to the count minus one is cast to UpgradeType, so the enum's
                // values must run from 0 without gaps.
                for (int i = 0; i < EnumMethods.CountEnum<Upgrades.UpgradeType>(); i++)
                {
                    Upgrades.SpecialOfferAllUpgradesPlusOneToCertainUpgrade((Upgrades.UpgradeType)i, false);
                }
                SpecialOffers.DeactivateSpecialOffer(SpecialOffers.SpecialOfferType.UpgradesPack);
                GameGui.RefreshAllUpgradeBars();
            }
            else if (iap == IapPurchaseType.specialoffer_revivepack1a)
            {
                GameResources.ChangeFreeRevives(Balance.RevivePackNumberOfRevives, false, true);
                SpecialOffers.DeactivateSpecialOffer(SpecialOffers.SpecialOfferType.RevivesPack);
            }
            else if (topSkin != null)
            {
                MonsterSkins.UnlockTopSkin(topSkin.Value, false, false);
            }
            GameGui.RefreshBank();
        }

        /// <summary>
        /// The top skin that the purchase unlocks, or null.
        /// </summary>
        private static MonsterSkins.TopSkinType? TopSkin(IapPurchaseType iap)
        {
            // The first skin whose unlocking product is iap is returned; null means iap unlocks no
            // skin, which also makes it consumable in the constructor.
            foreach (MonsterSkins.TopSkinType skin in Enum.GetValues(typeof(MonsterSkins.TopSkinType)))
            {
                if (MonsterSkins.TopUnlockingIap(skin) == iap)
                {
                    return skin;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the loading state of the product's buttons, paid or not.
        /// </summary>
        private static void PurchaseFinished(IapPurchaseType iap)
        {
            // Indexed by the enum value, so GameGui's array needs an entry for each
            // IapPurchaseType.
            GameGui.LoadingIapButtonAppearance[(int)iap] = false;
        }
    }
}
