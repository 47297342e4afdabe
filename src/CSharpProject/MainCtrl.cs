/*
 * Controller for the main play screen, subscribed to four dispatched events. Start-game and
 * Resurgence refresh the MainView, ClickHaiBao passes its payload to MainView as a TrunCardOp, and
 * Settle opens the settle view with its payload as data.
 */
using Beebyte.Obfuscator;

namespace CSharpProject
{
    public class MainCtrl : ControllerBase
    {
        public MainCtrl()
        {

        }

        public override void Awake()
        {
            MessageDispatch.Ins.AddObserver(EventType.Event_StartGame, StartGame);
            MessageDispatch.Ins.AddObserver(EventType.Event_ClickHaiBao, ClickHaiBao);
            MessageDispatch.Ins.AddObserver(EventType.Event_Settle, Settle);
            MessageDispatch.Ins.AddObserver(EventType.Event_Resurgence, Resurgence);
        }

        [SkipRename]
        public void StartGame()
        {
            // MainView must already be open; ViewManager's lookup indexes its cache directly and
            // throws otherwise.
            var view = GetView<MainView>(ViewType.MainView);
            view.Refresh();
        }

        [SkipRename]
        public void ClickHaiBao(object obj)
        {
            var view = GetView<MainView>(ViewType.MainView);
            view.RefreshClickCount(obj as TrunCardOp);
        }

        [SkipRename]
        public void Settle(object isWin)
        {
            OpenView<SettleView>(ViewType.SettleView, isWin);
        }

        [SkipRename]
        public void Resurgence()
        {
            var view = GetView<MainView>(ViewType.MainView);
            view.RefreshErrorCount();
        }
    }
}
