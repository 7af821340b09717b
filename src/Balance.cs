/*
 * Economy constants and formulas: upgrade costs with rounding, objective rewards per level and
 * world, gold per IAP pack, and the displayed discount for a gold pack. Every method except the
 * discount is a pure function; the discount reads the cached gold price from PlayerState.
 */
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts
{
    public class Balance
    {
        public const int NumberOfWorlds = 11;
        public const int GemsForBonusLevelUnlock = 6;

        const int UpgradeCostPerLevel = 1;
        const float CostFormulaPowDegree = 2.25f;
        const int UpgradesRoundShortNumbersStartingFrom = 10;
        const int UpgradesRoundShortNumbersRoundTo = 5;
        const int UpgradesRoundLongNumbersStartingFrom = 100;
        const int UpgradesRoundLongNumbersRoundTo = 25;
        const int UpgradesRoundVeryLongNumbersStartingFrom = 500;
        const int UpgradesRoundVeryLongNumbersRoundTo = 100;


        const int ObjectiveRewardWorldMultiplier = 3;
        const int BonusLevelMultiplier = 2;

        public const long GoldForCurrencyConstant = 100;
        public const double GoldPrice = 0.01;

        public const long MaxNotificationsGiftGoldCost = 250;
        public const int RevivePackNumberOfRevives = 4;
        

        /// <summary>
        /// When maxProgress is -1 the cost is linear, progress * minLevelOfCost. Otherwise it rises
        /// from min at progress 1 to max at progress maxProgress along a curve with exponent 2.25,
        /// truncated to an integer. Example: min 1, max 1000, maxProgress 10, progress 5 gives 1 +
        /// (int)(999 * (4/9)^2.25 ≈ 161.1) = 162, which rounds to 150.
        /// </summary>
        public static long UpgradeCostFormula(int progress, int maxProgress, int minLevelOfCost, int maxLevelOfCost)
        {
            long cost;
            if (maxProgress == -1)
            {
                cost = progress * minLevelOfCost;
            }
            else
            {
                cost = minLevelOfCost + (int)((maxLevelOfCost - minLevelOfCost)
                                              * Mathf.Pow((float)(progress - 1) / (maxProgress - 1), CostFormulaPowDegree));
            }


            // Integer division truncates, so rounding always goes down to a multiple: 537 becomes
            // 500, 162 becomes 150, 14 becomes 10. Values of 10 or less are left unchanged.
            if (cost > UpgradesRoundVeryLongNumbersStartingFrom)
            {
                cost /= UpgradesRoundVeryLongNumbersRoundTo; // Above 500 round to 100
                cost *= UpgradesRoundVeryLongNumbersRoundTo;
            }
            else if (cost > UpgradesRoundLongNumbersStartingFrom)
            {
                cost /= UpgradesRoundLongNumbersRoundTo; // Above 100 round to 25
                cost *= UpgradesRoundLongNumbersRoundTo;
            }
            else if (cost > UpgradesRoundShortNumbersStartingFrom)
            {
                cost /= UpgradesRoundShortNumbersRoundTo; // Above 10 round to 5
                cost *= UpgradesRoundShortNumbersRoundTo;
            }


            return cost;
        }


        /// <summary>
        /// Both inputs are zero-based. Example: world index 2 gives w = 3; level index 0 earns
        /// 3*3-1 = 8, and bonus level index 9 earns 2*8 = 16. Level indices outside 0..11 earn 0.
        /// </summary>
        public static long ObjectiveReward(int levelNumber, int worldNumber)
        {
            int l = levelNumber + 1;
            int w = worldNumber + 1;

            switch (l)
            {
                case 1: return w * ObjectiveRewardWorldMultiplier - 1;
                case 2: return w * ObjectiveRewardWorldMultiplier - 1;
                case 3: return w * ObjectiveRewardWorldMultiplier - 1;
                case 4: return w * ObjectiveRewardWorldMultiplier;
                case 5: return w * ObjectiveRewardWorldMultiplier;
                case 6: return w * ObjectiveRewardWorldMultiplier;
                case 7: return w * ObjectiveRewardWorldMultiplier + 1;
                case 8: return w * ObjectiveRewardWorldMultiplier + 1;
                case 9: return w * ObjectiveRewardWorldMultiplier + 1;
                case 10: return BonusLevelMultiplier * (w * ObjectiveRewardWorldMultiplier - 1);
                case 11: return BonusLevelMultiplier * (w * ObjectiveRewardWorldMultiplier);
                case 12: return BonusLevelMultiplier * (w * ObjectiveRewardWorldMultiplier + 1);
            }

            return 0;
        }


        /// <summary>
        /// Any pack not listed yields 0 gold.
        /// </summary>
        public static long GoldAmountFromIap(IapPurchaser.IapPurchaseType iap)
        {
            switch (iap)
            {
                case IapPurchaser.IapPurchaseType.gold2: return 200;
                case IapPurchaser.IapPurchaseType.gold5: return 600;
                case IapPurchaser.IapPurchaseType.gold10: return 1300;
                case IapPurchaser.IapPurchaseType.gold25: return 3500;
                case IapPurchaser.IapPurchaseType.gold100: return 17000;
            }

            return 0;
        }


        /// <summary>
        /// Compares the pack's price per gold with the cached price per gold and takes the ceiling
        /// of the percentage difference. Example: 600 gold at 5.00 with a cached price of 0.01
        /// gives ceil(100 * (0.00833/0.01 - 1)) = ceil(-16.7) = -16. Only negative results are
        /// returned; a pack that is no cheaper gives 0.
        /// </summary>
        public static int GetApproximateDiscountForGoldIap(long goldAmount, decimal currencyPrice)
        {
            int discountAmount = (int)System.Math.Ceiling(100 * ((double)(currencyPrice / goldAmount) / Main.PlayerState.CachedGoldPrice - 1));
            return discountAmount < 0 ? discountAmount : 0;
        }
    }
}
