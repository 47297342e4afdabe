/*
 * Turns a purchase into stored diamonds. Recharge guards against overlapping purchases with the
 * IsCanRecharge flag. RechargeSucceed looks up the product, records type-specific limits through
 * LocalSaveUtil and grants its diamonds. NotificationUserDiamondAdd saves the new balance,
 * broadcasts it and opens the success view. ReceiveMsgFromSDK handles a JSON result message by its
 * code and clears the stored error callback afterwards. The balance lives in local storage under
 * the key "UserDiamond".
 */
using LitJson;
using LuaFramework;
using System;
using UnityEngine;

namespace CSharpProject
{
    public class RechargeMgr : MonoSingleBase<RechargeMgr>
    {
        /// <summary>
        /// Set false while a purchase is in progress, so further Recharge calls return at once; set
        /// true again once a result is handled.
        /// </summary>
        public static bool IsCanRecharge = true;
        /// <summary>
        /// One callback for the purchase being handled, run on failure, an unknown product or a
        /// parse error, then cleared.
        /// </summary>
        private static Action _errorCallBack;

        private void Awake()
        {
        }

        private void ReceiveMsgFromSDK(string msg)
        {
            try
            {
                // Any parse or lookup exception lands in the catch block, which runs and then
                // clears the error callback.
                JSONNode result = JSON.Parse(msg);
                if (result["enSDKOperateResult"].Value == "1")// 充值成功
                {
                    if (RechargeConfig.IsExist(result["productId"].Value))// 检测是否为本游戏充值ID
                    {
                        Debug.Log("商品ID ：" + result["productId"].Value);
                        if (result["RechargeResult"].Value == "1")
                        {
                            RechargeSucceed(result["productId"].Value);
                        }
                        else
                        {
                            PopBoxMgr.ShowSingle("购买失败");
                        }
                    }
                    else
                    {
                        if (_errorCallBack != null)
                            _errorCallBack();
                    }
                    IsCanRecharge = true;
                }
                else if (result["enSDKOperateResult"].Value == "2")// 充值失败
                {
                    if (_errorCallBack != null)
                        _errorCallBack();
                    IsCanRecharge = true;
                }
                else if (result["enSDKOperateResult"].Value == "3")// 用户取消购买
                {
                    IsCanRecharge = false;
                }
                else if (result["enSDKOperateResult"].Value == "4")// 用户没有开启购买权限
                {
                    PopBoxMgr.ShowSingle("对不起，您关闭了支付功能无法充值");
                }
                // Code "3" leaves the loading overlay up; every other code closes it.
                if (result["enSDKOperateResult"].Value != "3")
                    ProjectManager.Instance.CloseLoading();
                _errorCallBack = null;
            }
            catch (Exception e)
            {
                if (_errorCallBack != null)
                    _errorCallBack();
                Debug.LogError("Error : " + e + " Msg : " + msg);
                _errorCallBack = null;
            }
        }

        /// <summary>
        /// 充值调用接口
        /// </summary>
        /// <param name="recharge">充值单例</param>
        /// <param name="errorCallBack">出错回滚</param>
        /// <returns></returns>
        public static void Recharge(RechargeSingle recharge, Action errorCallBack = null)
        {
            if (!IsCanRecharge)
                return;

            IsCanRecharge = false;
            ProjectManager.Instance.Loading();

            #region Editor模拟充值
            // Grants the product straight away within this call, so the flag is true again by the
            // time Recharge returns.
            RechargeSucceed(recharge.productId);
            IsCanRecharge = true;

            #endregion
        }

        /// <summary>
        /// 充值成功之后的逻辑处理
        /// </summary>
        /// <param name="productId"></param>
        public static void RechargeSucceed(string productId)
        {
            ProjectManager.Instance.CloseLoading();
            RechargeSingle recharge = RechargeConfig._rechargeSingles.Find(single => single.productId == productId);
            // Product IDs not in RechargeConfig only log and grant nothing.
            if (recharge == null)
            {
                Debug.Log("未找到商品ID为：" + productId + " 的商品");
                return;
            }

            // Normal products have no case here: they only grant diamonds.
            switch (recharge.ProductTy)
            {
                case ProductType.ReceiveDaily:
                    LocalSaveUtil.BuyReceiveDaily(productId);
                    break;
                case ProductType.DailyPL:
                    LocalSaveUtil.BuyDailyPL(productId);
                    break;
                case ProductType.PurchaseLimitation:
                    LocalSaveUtil.BuyPurchaseLimitation(productId);
                    break;
            }

            // For ReceiveDaily this is the up-front DiamondCount; RechargeItem grants the daily
            // part later.
            NotificationUserDiamondAdd(recharge.DiamondCount);
        }

        public static void NotificationUserDiamondAdd(int diamondCount)
        {
            // ChangeUserDiamond runs first, so observers receive the new total: 100 stored plus
            // 680 sends 780.
            MessageDispatch.Ins.Dispatch(EventType.Event_DiamondChange, ChangeUserDiamond(diamondCount));
            ViewManager.Open<RechargeSucceedView>(ViewType.RechargeSucceed, diamondCount);
        }

        public static int ChangeUserDiamond(int count)
        {
            int diamond = UserDiamond();
            diamond += count;
            // Saved as text so UserDiamond can parse it back.
            Util.SaveStrInLocal("UserDiamond", diamond.ToString());
            return diamond;
        }

        public static int UserDiamond()
        {
            int diamond = 0;
            // A missing key reads as "100", so a new player starts with 100 diamonds; text that
            // fails to parse gives 0.
            string info = Util.LoadStrInLocal("UserDiamond", "100");
            int.TryParse(info, out diamond);
            return diamond;
        }
    }


    public enum ProductType
    {
        /// <summary>
        /// 正常付费单例
        /// </summary>
        Normal,
        /// <summary>
        /// 充值之后有期限每日领奖，领取奖励单例
        /// </summary>
        ReceiveDaily,
        /// <summary>
        /// 每日限购，限购次数单例
        /// </summary>
        DailyPL,
        /// <summary>
        /// 总购买量限制，限制次数不会清零
        /// </summary>
        PurchaseLimitation
    }
}
