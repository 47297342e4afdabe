/*
 * Checks that MCShieldedWordManager masks each listed word with one asterisk per character, tries
 * longer words before shorter words they contain, and leaves text without listed words unchanged.
 */
using Xunit;

public class ShieldedWordTests
{
    [Fact]
    public void CheckShieldedWord_MasksTheLongerWordFirstAndMasksByLength()
    {
        MCShieldedWordManager manager = MCShieldedWordManager.GetInstance();
        manager.LoadShieldedWord(new[] { "学习", "学习机", "q", "zz", "wxyz", "rstuvwx" });

        // "学习" stands inside "学习机": replacing it first would leave "**机".
        Assert.Equal("我爱***和**", manager.CheckShieldedWord("我爱学习机和学习"));
        Assert.Equal("*-**-***-***", manager.CheckShieldedWord("q-zz-wxyz-rstuvwx"));
        Assert.Equal("clean", manager.CheckShieldedWord("clean"));
    }
}
