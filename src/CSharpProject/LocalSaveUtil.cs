/*
 * Keeps per-product purchase state as strings in local storage through LuaFramework.Util, under a
 * key prefix plus the product ID. Daily claims store a remaining count and the last claim time.
 * The daily pack stores a remaining count that is reset to RechargeConfig's PLCount on the first
 * query of a new day. The limited purchase counts down from PLCount with no daily reset. Days are
 * compared as local yyyy-MM-dd strings.
 */
namespace CSharpProject
{
    public class LocalSaveUtil
    {
        public LocalSaveUtil()
        {
        }

        //每日领取
        #region 每日领取

        /// <summary>
        /// 购买每日领取
        /// </summary>
        /// <param name="productId"></param>
        public static void BuyReceiveDaily(string productId)//购买完成调用
        {
            // Buying sets 29 remaining claims and stamps the claim time as now, so IsTodayReceive
            // reports today as already claimed.
            LuaFramework.Util.SaveStrInLocal("ReceiveDaily_" + productId, "29");
            LuaFramework.Util.SaveStrInLocal("LastReceiveTime_" + productId, System.DateTime.Now.ToString());
        }

        /// <summary>
        /// 是否今天领取过
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static bool IsTodayReceive(string productId)
        {
            string lastReceiveTime = LuaFramework.Util.LoadStrInLocal("LastReceiveTime_" + productId, string.Empty);

            // A missing or empty time also returns true, the same answer as a claim made today.
            if (string.IsNullOrEmpty(lastReceiveTime))
            {
                return true;
            }

            if (System.DateTime.Parse(lastReceiveTime).ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///领取每日领取 
        /// </summary>
        /// <param name="productId"></param>
        public static void ReceiveDaily(string productId)//每日领取调用
        {
            LuaFramework.Util.SaveStrInLocal("LastReceiveTime_" + productId, System.DateTime.Now.ToString());
            // The time is saved first, then the count is stored one lower; e.g. 29 becomes 28, and
            // the last claim leaves 0.
            int surplusCount = GetReceiveDailySurplusCount(productId);
            LuaFramework.Util.SaveStrInLocal("ReceiveDaily_" + productId, (--surplusCount).ToString());
        }

        /// <summary>
        /// 是否购买过每日领取
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static bool IsBuyReceiveDaily(string productId)
        {
            // The stored count has three states: -1 (also the default) means not bought, 0 means
            // every claim is used, and anything else means claims remain. At 0 the purchase still
            // counts for the day of the last claim; on a later day, or with no claim time, the
            // count becomes -1 and false is returned.
            int surplusCount = GetReceiveDailySurplusCount(productId);
            if (surplusCount == 0)
            {
                string lastReceiveTime = LuaFramework.Util.LoadStrInLocal("LastReceiveTime_" + productId, string.Empty);
                if (string.IsNullOrEmpty(lastReceiveTime))
                {
                    LuaFramework.Util.SaveStrInLocal("ReceiveDaily_" + productId, "-1");
                    return false;
                }
                else
                {
                    if (System.DateTime.Parse(lastReceiveTime).ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
                    {
                        return true;
                    }
                    else
                    {
                        LuaFramework.Util.SaveStrInLocal("ReceiveDaily_" + productId, "-1");
                        return false;
                    }
                }
            }
            else if (surplusCount == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取当前剩余领取次数
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static int GetReceiveDailySurplusCount(string productId)
        {
            // A missing key yields -1; a stored value that is not an integer yields 0, because
            // TryParse sets its out value to 0 on failure.
            string dailyCount = LuaFramework.Util.LoadStrInLocal("ReceiveDaily_" + productId, "-1");
            int surplusCount = 0;
            int.TryParse(dailyCount, out surplusCount);
            return surplusCount;
        }
        #endregion

        //每日礼包
        #region 每日礼包

        /// <summary>
        /// 获取剩余可购买数量
        /// </summary>
        /// <param name="productId"></param>
        public static int GetCanBuyCount(string productId)
        {
            System.DateTime lastBuy = System.DateTime.Parse(LuaFramework.Util.LoadStrInLocal("LastBuyPLTime_" + productId, System.DateTime.Now.AddDays(-1).ToString()));

            int canBuyCount = 0;
            if (lastBuy.ToString("yyyy-MM-dd") == System.DateTime.Now.ToString("yyyy-MM-dd"))
            {
                int.TryParse(LuaFramework.Util.LoadStrInLocal("CanBuyCount_" + productId, "0"), out canBuyCount);
            }
            else
            {
                // On a new day the count is reset to the product's PLCount and saved; e.g. PLCount
                // 3 gives 3 until a buy is made today.
                var rs = RechargeConfig._rechargeSingles.Find((item) => { return item.productId == productId; });
                canBuyCount = rs.PLCount;
                LuaFramework.Util.SaveStrInLocal("CanBuyCount_" + productId, canBuyCount.ToString());
            }
            return canBuyCount;

        }

        /// <summary>
        /// 购买每日礼包
        /// </summary>
        /// <param name="productId"></param>
        public static void BuyDailyPL(string productId)
        {
            // Stamping today first makes the next GetCanBuyCount keep the stored count instead of
            // resetting it; the count then drops by one, e.g. 3 to 2.
            LuaFramework.Util.SaveStrInLocal("LastBuyPLTime_" + productId, System.DateTime.Now.ToString());

            int canBuyCount = 0;
            int.TryParse(LuaFramework.Util.LoadStrInLocal("CanBuyCount_" + productId, "0"), out canBuyCount);
            LuaFramework.Util.SaveStrInLocal("CanBuyCount_" + productId, (--canBuyCount).ToString());
        }
        #endregion

        //每日限购部分商品
        #region 每日限购部分商品
        /// <summary>
        /// 购买礼包
        /// </summary>
        /// <param name="productId"></param>
        public static void BuyPurchaseLimitation(string productId)
        {
            // Counts down from the stored value, or from PLCount when nothing is stored yet; e.g.
            // PLCount 1 becomes 0, and IsCanBuyPurchaseLimitation then returns false.
            var purchaseLimitation = GetPurchaseLimitation(productId);
            LuaFramework.Util.SaveStrInLocal("PurchaseLimitationCount_" + productId, (--purchaseLimitation).ToString());
        }

        /// <summary>
        /// 是否可以购买每日首购
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static bool IsCanBuyPurchaseLimitation(string productId)
        {
            return GetPurchaseLimitation(productId) > 0;
        }

        /// <summary>
        /// 获取剩余购买数量
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static int GetPurchaseLimitation(string productId)
        {
            // The product must exist in RechargeConfig, because PLCount is read for the default
            // even when a count is already stored.
            var rechargeSingle = RechargeConfig._rechargeSingles.Find(item => item.productId == productId);

            string time = LuaFramework.Util.LoadStrInLocal("PurchaseLimitationCount_" + productId, rechargeSingle.PLCount.ToString());
            int purchaseLimitation = 0;
            int.TryParse(time, out purchaseLimitation);
            return purchaseLimitation;
        }


        #endregion

    }
}
