/*
 * Maps each view type to the prefab it loads, by folder and name, all in the ViewPath folder;
 * RechargeSucceed, PopBox and Title set the Pop layout while the other four keep ViewConfig's own
 * default.
 */
using System.Collections.Generic;

namespace CSharpProject
{
    public static class ViewConst
    {
        public const string ViewPath = "SmallProject";

        /// <summary>
        /// A view type missing from this table has no config to load from.
        /// </summary>
        public static Dictionary<ViewType, ViewConfig> panelConfig = new Dictionary<ViewType, ViewConfig>()
        {
            { ViewType.EnterGame, new ViewConfig() { path = ViewPath, name = "EnterGameView" } },
            { ViewType.MainView, new ViewConfig() { path = ViewPath, name = "MainView" } },
            { ViewType.SettleView, new ViewConfig() { path = ViewPath, name = "SettleView" } },
            { ViewType.RechargeView, new ViewConfig() { path = ViewPath, name = "RechargeView" } },
            { ViewType.RechargeSucceed, new ViewConfig() { path = ViewPath, name = "RechargeSucceedView", LayoutType = LayoutType.Pop } },
            { ViewType.PopBox, new ViewConfig() { path = ViewPath, name = "PopBox", LayoutType = LayoutType.Pop } },
            { ViewType.Title, new ViewConfig() { path = ViewPath, name = "TitleView", LayoutType = LayoutType.Pop } },
        };
    }
}
