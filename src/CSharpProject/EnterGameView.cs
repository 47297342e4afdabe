/*
 * Wires the start screen. It hides itself on awake, sends a StartGame operation from the enter
 * button, opens the recharge view from the buy button, and keeps the diamond label in step with
 * Event_DiamondChange.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace CSharpProject
{
    public class EnterGameView : ViewBase
    {
        Text diamond_text;

        protected override void OnAwake()
        {
            diamond_text = transform.Find("zuanshi/Text").GetComponent<Text>();

            gameObject.SetActive(false);
             transform.Find("EnterGame").GetComponent<Button>().AddLitsener(delegate () {
                GameDataMgr.SendOperation(new TrunCardOp() { operaType = OpertionType.StartGame});
             });

             transform.Find("Button_buy").GetComponent<Button>().AddLitsener(delegate () {
                 ViewManager.Open<RechargeView>(ViewType.RechargeView);

             });

             diamond_text.text = RechargeMgr.UserDiamond().ToString();
            // Registered through the one-argument overload, so it only receives dispatches that
            // carry the new diamond value.
            MessageDispatch.Ins.AddObserver(EventType.Event_DiamondChange, delegate (object diamond) {
                diamond_text.text = diamond.ToString();
            });
        }

        protected override void OnOpen()
        {

        }

        protected override void OnClose()
        {

        }
    }

}
