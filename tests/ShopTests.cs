/*
 * Exercises the shop through MiniGameWorld and through the LocalSaveUtil purchase records, which
 * are read and written with Util.SaveStrInLocal under a key prefix plus the product id. Tests
 * overwrite those keys directly, for example writing Yesterday as the last claim or buy time, to
 * make the next check see a new day without waiting. After MiniGameWorld.Start the player has 100
 * diamonds, which the buy and unknown-product tests rely on.
 */
using System;
using CSharpProject;
using LuaFramework;
using UnityEngine;
using Xunit;

public class ShopTests
{
    private const string MonthCard = "com.sybebex.yueka1.ticket_30";
    /// <summary>
    /// Written into the last-claim and last-buy keys so that the following checks see a day that
    /// has already passed.
    /// </summary>
    private static readonly string Yesterday = DateTime.Now.AddDays(-1).ToString();

    [Fact]
    public void BuyingThroughTheItemsButtonShowsTheNewCountOnTheEntryView()
    {
        MiniGameWorld.Start();
        MiniGameWorld.Tap(MiniGameWorld.Layer + "EnterGameView/Button_buy");
        // Finds the shop item whose count label shows 300 and returns its path, so its own buy
        // button can be tapped.
        string item = MiniGameWorld.PathOfText("300", "/shangpin/shuliang");

        MiniGameWorld.Tap(item + "/chongzhi");

        // After buying, the success popup shows + 300, and both diamond labels read 400: the 100
        // at start plus 300. The loading overlay is hidden again.
        MiniGameWorld.AssertShown("ProjectManager/Gengxin/Pop/RechargeSucceedView/center/chuangkou/wupinjia/shangpin/shuliang/shuliang1: + 300");
        MiniGameWorld.AssertShown(MiniGameWorld.Layer + "EnterGameView/zuanshi/Text: 400");
        MiniGameWorld.AssertShown(MiniGameWorld.Layer + "RechargeView/center/chuangkou/ziyuan1/shuliang: 400");
        Assert.False(EngineHost.FindByPath("ProjectManager/Gengxin/Loading(Clone)").activeSelf);
    }

    [Fact]
    public void MonthCard_DateRules()
    {
        MiniGameWorld.Reset();
        Assert.False(LocalSaveUtil.IsBuyReceiveDaily(MonthCard));

        // The purchase counts as today's claim.
        LocalSaveUtil.BuyReceiveDaily(MonthCard);
        Assert.True(LocalSaveUtil.IsBuyReceiveDaily(MonthCard));
        Assert.True(LocalSaveUtil.IsTodayReceive(MonthCard));
        // A month card gives 30 claims; buying uses today's claim, which leaves 29.
        Assert.Equal(29, LocalSaveUtil.GetReceiveDailySurplusCount(MonthCard));

        Util.SaveStrInLocal("LastReceiveTime_" + MonthCard, Yesterday);
        Assert.False(LocalSaveUtil.IsTodayReceive(MonthCard));
        // A last claim dated yesterday makes today claimable, and claiming drops the count to 28.
        LocalSaveUtil.ReceiveDaily(MonthCard);
        Assert.True(LocalSaveUtil.IsTodayReceive(MonthCard));
        Assert.Equal(28, LocalSaveUtil.GetReceiveDailySurplusCount(MonthCard));

        // Used up: still bought on the day of the last claim, reset to not bought after it.
        Util.SaveStrInLocal("ReceiveDaily_" + MonthCard, "0");
        Assert.True(LocalSaveUtil.IsBuyReceiveDaily(MonthCard));
        Util.SaveStrInLocal("LastReceiveTime_" + MonthCard, Yesterday);
        Assert.False(LocalSaveUtil.IsBuyReceiveDaily(MonthCard));
        // Once the count is 0 and the last claim was before today, the record is reset to -1,
        // which GetReceiveDailySurplusCount returns.
        Assert.Equal(-1, LocalSaveUtil.GetReceiveDailySurplusCount(MonthCard));

        // An unreadable count reads as used up.
        Util.SaveStrInLocal("ReceiveDaily_" + MonthCard, "x");
        // An unparsable count reads as 0, and the check writes -1 back into the record.
        Assert.Equal(0, LocalSaveUtil.GetReceiveDailySurplusCount(MonthCard));
        Assert.False(LocalSaveUtil.IsBuyReceiveDaily(MonthCard));
        Assert.Equal("-1", Util.LoadStrInLocal("ReceiveDaily_" + MonthCard, string.Empty));
    }

    [Fact]
    public void DailyLimitRefillsOnANewDay_OnceOnlyLimitStays()
    {
        MiniGameWorld.Reset();
        const string daily = "com.sybebex.ticket_1";
        const string once = "com.sybebex.zsms3.ticket_30";

        // The daily item allows one purchase a day; a last-buy time of yesterday restores it to 1.
        Assert.Equal(1, LocalSaveUtil.GetCanBuyCount(daily));
        LocalSaveUtil.BuyDailyPL(daily);
        Assert.Equal(0, LocalSaveUtil.GetCanBuyCount(daily));
        Util.SaveStrInLocal("LastBuyPLTime_" + daily, Yesterday);
        Assert.Equal(1, LocalSaveUtil.GetCanBuyCount(daily));

        // The once-only item has no day reset: after one buy its limit stays at 0.
        Assert.True(LocalSaveUtil.IsCanBuyPurchaseLimitation(once));
        LocalSaveUtil.BuyPurchaseLimitation(once);
        Assert.False(LocalSaveUtil.IsCanBuyPurchaseLimitation(once));
        Assert.Equal(0, LocalSaveUtil.GetPurchaseLimitation(once));
    }

    [Fact]
    public void RechargeSucceed_UnknownProductChangesNothing()
    {
        MiniGameWorld.Start();
        // An unknown product id adds no diamonds and opens no success popup, even after a frame
        // has run.
        RechargeMgr.RechargeSucceed("com.example.unknown");
        EngineHost.RunFrame();

        Assert.Equal(100, RechargeMgr.UserDiamond());
        Assert.Null(EngineHost.FindByPath("ProjectManager/Gengxin/Pop/RechargeSucceedView"));
    }
}
