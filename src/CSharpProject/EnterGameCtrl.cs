/*
 * Controller for the entry screen: construction opens the EnterGame view and subscribes StartGame,
 * which opens the main view when the start-game event is dispatched.
 */
using Beebyte.Obfuscator;

namespace CSharpProject
{
    public class EnterGameCtrl : ControllerBase
    {
        public EnterGameCtrl() : base()
        {
        }
        public override void Awake()
        {
            OpenView<EnterGameView>(ViewType.EnterGame);
            MessageDispatch.Ins.AddObserver(EventType.Event_StartGame, StartGame);
        }

        [SkipRename]
        public void StartGame()
        {
            OpenView<MainView>(ViewType.MainView);
        }
    }
}
