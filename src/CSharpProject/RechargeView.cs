/*
 * Lists every recharge product and the current diamond balance. OnAwake clones a hidden template
 * row once per config entry and subscribes to diamond and refresh events. OnOpen reads the stored
 * balance and redraws every row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class RechargeView : ViewBase
    {
        private GameObject itemMB;
        private Text diamond_text;
        private List<RechargeItem> _rechargeItems = new List<RechargeItem>();

        protected override void OnAwake()
        {
            Transform root = transform.Find("center/chuangkou/lianxuqiandao/grid");
            itemMB = transform.Find("center/chuangkou/lianxuqiandao/grid/muban").gameObject;
            // The template stays hidden; only its clones are shown, by SetData.
            itemMB.gameObject.SetActive(false);
            transform.Find("center/chuangkou/guanbi").GetComponent<Button>().AddLitsener(Close);
            diamond_text = transform.Find("center/chuangkou/ziyuan1/shuliang").GetComponent<Text>();

            // Rows follow the config list order, and each gets its own RechargeItem, added at run
            // time.
            RechargeConfig._rechargeSingles.ForEach(recharge =>
            {
                GameObject itemObj = GameObject.Instantiate(itemMB);
                itemObj.transform.SetParent(root);
                itemObj.transform.ResetTrans();
                RechargeItem item = itemObj.AddComponent<RechargeItem>();
                item.SetData(recharge);
                _rechargeItems.Add(item);
            });

            // Event_DiamondChange carries the new total, which Refresh prints directly.
            MessageDispatch.Ins.AddObserver(EventType.Event_DiamondChange, Refresh);
            MessageDispatch.Ins.AddObserver(EventType.Event_RefreshRecharge, RefreshItem);
        }

        protected override void OnClose() { }

        [Beebyte.Obfuscator.SkipRename]
        public void RefreshItem()
        {
            _rechargeItems.ForEach(item =>
            {
                item.Refresh();
            });
        }

        protected override void OnOpen()
        {
            // Uses the same key and "100" default as RechargeMgr.UserDiamond, so both give the
            // same balance; unparsable text shows 0.
            string info = LuaFramework.Util.LoadStrInLocal("UserDiamond", "100");
            int diamond = 0;
            int.TryParse(info, out diamond);
            Refresh(diamond);
            RefreshItem();
        }

        private void Refresh(object diamond)
        {
            diamond_text.text = diamond.ToString();
        }
    }
}
