/*
 * End-of-round panel. OnOpen reads a bool from the view data and shows either the win group or the
 * lost group. Each button then opens recharge, starts the next game, revives after a diamond
 * check, or returns to the main screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class SettleView : ViewBase
    {
        private Button recharge_btn;
        private Button next_btn;
        private Button defeated_btn;
        private Button again_btn;

        private Transform win_trans;
        private Transform lost_trans;

        protected override void OnAwake()
        {
            win_trans = transform.Find("Win");
            lost_trans = transform.Find("Lost");
            recharge_btn = lost_trans.Find("RechargeBtn").GetComponent<Button>();
            defeated_btn = lost_trans.Find("DefeatedBtn").GetComponent<Button>();
            again_btn = lost_trans.Find("AgainBtn").GetComponent<Button>();
            next_btn = win_trans.Find("NextBtn").GetComponent<Button>();

            // This view is not closed here.
            recharge_btn.AddLitsener(() => ViewManager.Open<RechargeView>(ViewType.RechargeView));
            next_btn.AddLitsener(() =>
            {
                Close();
                GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.StartGame });
            });
            again_btn.AddLitsener(() =>
            {
                PopBoxMgr.ShowDouble("复活需消耗100钻石，确定复活？", isConfirm =>
                {
                    if (isConfirm)
                    {
                        // Reads the stored balance; below 100 the tip shows, the panel stays open
                        // and no operation is sent.
                        if (RechargeMgr.UserDiamond() < 100)
                        {
                            Tips.Show("钻石不足，请前去充值！");
                            return;
                        }
                        Close();
                        GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.Resurgence });
                    }
                });
            });
            defeated_btn.AddLitsener(() =>
            {
                MonoSingleBase<SmallProjectMgr>.Ins.EnterMain();
            });
        }

        protected override void OnClose() { }

        protected override void OnOpen()
        {
            // The view must be opened with a bool as data; a null or any other type makes this
            // cast throw.
            bool isWin = (bool)_data;
            win_trans.gameObject.SetActive(isWin);
            lost_trans.gameObject.SetActive(!isWin);
        }
    }
}
