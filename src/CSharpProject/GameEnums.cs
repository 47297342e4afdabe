namespace CSharpProject
{
    public enum EventType
    {
        Event_StartGame,
        Event_ClickHaiBao,
        Event_Settle,
        Event_Resurgence,
        Event_End,
        Event_EndGame,
        Event_MAXCheckUp,
        Event_DiamondChange,
        Event_RefreshRecharge
    }

    public enum OpertionType
    {
        StartGame,
        TrunCard,
        Resurgence,
        EndGame
    }

    public enum OperationState
    {
        Select,
        Succeed,
        Fail
    }

    public enum CardState
    {
        NotOpen,
        Open,
        Succeed
    }

    /// <summary>
    /// The names are the clip names of the card templates' Animation.
    /// </summary>
    public enum AniType
    {
        card_open,
        card_close,
        card_disappear
    }

    public enum ViewType
    {
        EnterGame,
        MainView,
        SettleView,
        RechargeView,
        RechargeSucceed,
        PopBox,
        Title
    }

    /// <summary>
    /// One layer per value under Gengxin, in this order; Close holds the closed views.
    /// </summary>
    public enum LayoutType
    {
        Normal,
        Pop,
        Close
    }

    public enum ScreenDirType
    {
        Landscape,
        Portrait
    }
}
