/*
 * Holds the fixed product table for recharge. The static constructor fills a list once, on first
 * use of RechargeConfig, and IsExist and other callers search it by productId. RechargeView shows
 * one row per entry, in list order, and RechargeMgr reads the entry that matches a granted
 * product.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CSharpProject
{
    /// <summary>
    /// One purchasable entry. Which count fields matter depends on ProductTy: in the table below,
    /// DailyDiamond and ICON are set only for ReceiveDaily entries.
    /// </summary>
    public class RechargeSingle
    {
        public int price;   // RMB
        public string productId;// 充值Id
        public string customInfo;// 自定义数据
        public string customOrderId;// 自定义订单id
        public string productDescription;// 充值描述
        public string ProductName;// 产品名称 如  10钻石 / 月卡 / 终身卡
        public string DreamWorksLibProductNum;
        public string callbackURL;// 充值回调的接口

        public int DiamondCount;
        public ProductType ProductTy;
        public int PLCount;
        public int DailyDiamond;
        public string ICON;
    }
    public class RechargeConfig
    {
        /// <summary>
        /// Filled by the static constructor and searched linearly by productId. A productId listed
        /// twice would resolve to its first entry, since List.Find returns the first match.
        /// </summary>
        public static List<RechargeSingle> _rechargeSingles;

        public static bool IsExist(string productId)
        {
            // True when any entry has exactly this productId, compared as case-sensitive ordinal
            // string equality.
            return !(_rechargeSingles.Find(recharge => recharge.productId == productId) == null);
        }

        static RechargeConfig()
        {
            List<RechargeSingle> rechargeSingles = new List<RechargeSingle>();
            //                            id                               钻石     限购类型            限购次数
            rechargeSingles.Add(new RechargeSingle() { price = 30, productId = "com.sybebex.zsms3.ticket_30", DiamondCount = 500, ProductTy = ProductType.PurchaseLimitation, PLCount = 1 });

            // Daily-limited entries grant 15 diamonds per unit of price, so price 3 gives 45.
            rechargeSingles.Add(new RechargeSingle() { price = 1, productId = "com.sybebex.ticket_1", DiamondCount = 15, ProductTy = ProductType.DailyPL, PLCount = 1 });
            rechargeSingles.Add(new RechargeSingle() { price = 3, productId = "com.sybebex.ticket_3", DiamondCount = 45, ProductTy = ProductType.DailyPL, PLCount = 1 });
            rechargeSingles.Add(new RechargeSingle() { price = 6, productId = "com.sybebex.ticket_6", DiamondCount = 90, ProductTy = ProductType.DailyPL, PLCount = 1 });
            // Normal entries grant ten diamonds per unit of price, so 68 gives 680.
            rechargeSingles.Add(new RechargeSingle() { price = 30, productId = "com.sybebex.ticket_30", DiamondCount = 300, ProductTy = ProductType.Normal });
            rechargeSingles.Add(new RechargeSingle() { price = 68, productId = "com.sybebex.ticket_68", DiamondCount = 680, ProductTy = ProductType.Normal });
            rechargeSingles.Add(new RechargeSingle() { price = 98, productId = "com.sybebex.ticket_98", DiamondCount = 980, ProductTy = ProductType.Normal });
            rechargeSingles.Add(new RechargeSingle() { price = 128, productId = "com.sybebex.ticket_128", DiamondCount = 1280, ProductTy = ProductType.Normal });
            rechargeSingles.Add(new RechargeSingle() { price = 258, productId = "com.sybebex.ticket_258", DiamondCount = 2580, ProductTy = ProductType.Normal });
            rechargeSingles.Add(new RechargeSingle() { price = 648, productId = "com.sybebex.ticket_648", DiamondCount = 6480, ProductTy = ProductType.Normal });

            // ReceiveDaily entries grant DiamondCount at purchase and DailyDiamond on each daily
            // claim; the second entry grants 750 up front and 300 per claim.
            rechargeSingles.Add(new RechargeSingle() { price = 30, productId = "com.sybebex.yueka1.ticket_30", DiamondCount = 300, ProductTy = ProductType.ReceiveDaily, DailyDiamond = 75, ICON = "Sprite/icon_yueka" });
            rechargeSingles.Add(new RechargeSingle() { price = 98, productId = "com.sybebex.yueka1.ticket_98", DiamondCount = 750, ProductTy = ProductType.ReceiveDaily, DailyDiamond = 300, ICON = "Sprite/icon_zhizunyueka" });

            _rechargeSingles = rechargeSingles;
        }
    }
}
