/*
 * Shows how many diamonds were just granted. OnOpen prints the amount passed as view data, and
 * closing broadcasts Event_RefreshRecharge so open recharge rows redraw their limits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CSharpProject
{
    public class RechargeSucceedView : ViewBase
    {
        private Text diamond_text;

        protected override void OnAwake()
        {
            diamond_text = transform.Find("center/chuangkou/wupinjia/shangpin/shuliang/shuliang1").GetComponent<Text>();
            transform.Find("center/chuangkou/guanbi").GetComponent<Button>().AddLitsener(() =>
            {
                MessageDispatch.Ins.Dispatch(EventType.Event_RefreshRecharge);
                Close();
            });
        }

        protected override void OnClose() { }

        protected override void OnOpen()
        {
            // The data is the count from NotificationUserDiamondAdd, so 680 shows "+ 680".
            diamond_text.text = "+ " + _data.ToString();
        }
    }
}
