/*
 * Binds one product row of the recharge list. SetData fills the static parts from a RechargeSingle
 * and wires the buy button. Refresh redraws the button label, the remaining-count text and the
 * gray state from locally saved purchase records. ClickBtn routes a press by ProductTy, either to
 * a recharge or to a daily claim. SetData must come before Refresh or ClickBtn, since both read
 * _config and the cached texts. Graying swaps the material of the Images under the button to one
 * shared gray material.
 */
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class RechargeItem : MonoBehaviour
    {
        private RechargeSingle _config;
        private Text buy_text;
        private Text surplusCount_text;
        private GameObject rechargeBtn_obj;

        /// <summary>
        /// Shared by every item and created on first use by GrayMaterial.
        /// </summary>
        private static Material grayMaterial;

        public void SetData(RechargeSingle config)
        {
            this._config = config;
            this.transform.Find("shangpin/shuliang").GetComponent<Text>().text = _config.DiamondCount.ToString();
            buy_text = transform.Find("chongzhi/Text").GetComponent<Text>();
            surplusCount_text = transform.Find("Text").GetComponent<Text>();
            rechargeBtn_obj = transform.Find("chongzhi").gameObject;
            rechargeBtn_obj.GetComponent<Button>().AddLitsener(ClickBtn);

            // Entries with an ICON show a picture instead of the diamond count and name texts;
            // SetNativeSize sizes the image to the sprite.
            if (!string.IsNullOrEmpty(_config.ICON))
            {
                transform.Find("shangpin/shuliang").gameObject.SetActive(false);
                transform.Find("shangpin/shangpinming").gameObject.SetActive(false);
                Image image = transform.Find("shangpin/icon").GetComponent<Image>();
                image.sprite = Resources.Load<Sprite>(_config.ICON);
                image.SetNativeSize();
            }

            gameObject.SetActive(true);
        }

        public void Awake()
        {

        }
        public void Refresh()
        {
            // Starts as the price label; only a purchased ReceiveDaily entry replaces it with a
            // claim label.
            string buyText = "yen " + _config.price;
            // Hidden by default, so Normal entries, which no case handles, never show a leftover
            // count.
            surplusCount_text.gameObject.SetActive(false);
            switch (_config.ProductTy)
            {
                case ProductType.ReceiveDaily:
                    // Cleared first so a button grayed on an earlier refresh becomes active again,
                    // unless today's claim is already taken.
                    RemoveGray(rechargeBtn_obj);
                    if (LocalSaveUtil.IsBuyReceiveDaily(_config.productId))
                    {
                        bool isToday = LocalSaveUtil.IsTodayReceive(_config.productId);
                        buyText = isToday ? "已领取" : "领取";
                        if (isToday)
                            ToGray(rechargeBtn_obj);
                        surplusCount_text.text = string.Format("还可领取{0}次", LocalSaveUtil.GetReceiveDailySurplusCount(_config.productId));
                    }
                    else
                    {
                        surplusCount_text.text = "购买后可领取30天奖励";
                    }
                    surplusCount_text.gameObject.SetActive(true);
                    break;
                case ProductType.DailyPL:
                    // Remaining buys for today, as stored locally; at zero the button turns gray
                    // and the text is emptied.
                    int count = LocalSaveUtil.GetCanBuyCount(_config.productId);
                    if (count > 0)
                    {
                        surplusCount_text.text = string.Format("每日限购{0}次", count);
                        surplusCount_text.gameObject.SetActive(true);
                        RemoveGray(rechargeBtn_obj);
                    }
                    else
                    {
                        ToGray(rechargeBtn_obj);
                        surplusCount_text.text = string.Empty;
                    }
                    break;
                case ProductType.PurchaseLimitation:
                    bool isCanBuy = LocalSaveUtil.IsCanBuyPurchaseLimitation(_config.productId);
                    // A sold-out one-time entry hides the whole row rather than graying it.
                    this.gameObject.SetActive(isCanBuy);
                    if (isCanBuy)
                    {
                        surplusCount_text.text = string.Format("仅能购买{0}次", LocalSaveUtil.GetPurchaseLimitation(_config.productId));
                        surplusCount_text.gameObject.SetActive(true);
                    }
                    break;
            }

            buy_text.text = buyText;
        }
        [Beebyte.Obfuscator.SkipRename]
        public void ClickBtn()
        {
            // Normal, PurchaseLimitation and any unlisted type go straight to
            // RechargeMgr.Recharge; ReceiveDaily and DailyPL check local records first.
            switch (_config.ProductTy)
            {
                case ProductType.Normal:
                    RechargeMgr.Recharge(_config, () => Tips.Show("充值失败！"));
                    break;
                case ProductType.ReceiveDaily:
                    ReceiveDaily();
                    break;
                case ProductType.DailyPL:
                    DailyPL();
                    break;
                case ProductType.PurchaseLimitation:
                    PurchaseLimitation();
                    break;
                default:
                    RechargeMgr.Recharge(_config, () => Tips.Show("充值失败！"));
                    break;
            }
        }

        private void ReceiveDaily()
        {
            // Before purchase a press buys the product; after purchase it claims today's reward,
            // once per day.
            if (LocalSaveUtil.IsBuyReceiveDaily(_config.productId))
            {
                if (LocalSaveUtil.IsTodayReceive(_config.productId))
                    Tips.Show("您今天已经领取过了，请明天再领");
                else
                {
                    // Records today's claim, adds DailyDiamond to the stored balance and opens the
                    // success view, then asks every item to redraw.
                    LocalSaveUtil.ReceiveDaily(_config.productId);
                    RechargeMgr.NotificationUserDiamondAdd(_config.DailyDiamond);
                    MessageDispatch.Ins.Dispatch(EventType.Event_RefreshRecharge);
                }
            }
            else
            {
                RechargeMgr.Recharge(_config, () => Tips.Show("充值失败！"));
            }
        }

        private void DailyPL()
        {
            // Checked again at press time, so a row drawn before the limit was reached cannot buy
            // past it.
            if (LocalSaveUtil.GetCanBuyCount(_config.productId) > 0)
                RechargeMgr.Recharge(_config, () => Tips.Show("充值失败！"));
            else
            {
                Tips.Show("今日不可再次购买");
            }
        }
        private void PurchaseLimitation()
        {
            RechargeMgr.Recharge(_config, () => Tips.Show("充值失败！"));
        }

        public static Material GrayMaterial
        {
            get
            {
                // Built once on first access and kept in the static field for all later calls.
                if (grayMaterial == null)
                {
                    grayMaterial = LuaFramework.Util.CreateMaterial("UI/Gray For ETC1");
                }
                return grayMaterial;
            }
        }

        public static void ToGray(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("传进来的为空");
                return;
            }

            // Covers the button and its active child Images; inactive ones keep their material.
            Image[] images = obj.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                images[i].material = GrayMaterial;
            }

        }
        public static void RemoveGray(GameObject obj)
        {
            if (obj == null)
            {
                Debug.LogError("传进来的为空");
                return;
            }

            Image[] images = obj.GetComponentsInChildren<Image>();
            for (int i = 0; i < images.Length; i++)
            {
                // Null restores each Image's default UI material.
                images[i].material = null;
            }
        }

    }

}
