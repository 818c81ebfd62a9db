/*
 * Plays levels to their wins and losses through Harness. Items are selected in the bag and handler
 * names are sent to the level as messages, with the simulated clock run between the steps. Level25
 * and Level26 end in wins that must also show one of the result window's special objects. The
 * Theory rows check moves that lose and waits that run past a level's limit. The last two tests
 * check that deactivating a level leaves no tween running on the objects it animates.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Harness;

// Job 3 (levels 13-25): each level played to its win (Level25's and Level26's special endings) through its own
// handlers, sent as the scene's operations send them (the item selected in the bag first), and its losses.
public class LevelsBTests
{
    [Fact]
    public void Level14_HomePhotoInTheScrollAndNoMessWins()
    {
        var level = Open<Level14>(LevelName.Level14);
        // The first photo starts disabled.
        Assert.False(level.m_Photos[0].enabled);
        Use("L14Camera", "SetL14Camera");        // the dog is still at home
        // ScrollDown is sent before the home photo is used on ScrollClick.
        Harness.Do("ScrollDown");
        Use("L14Photo1", "ScrollClick");
        level.m_Shit.InVisiable();              // the scene's operation cleans the mess
        Harness.Run(20f);
        Assert.Null(Harness.Result());          // the owner comes home at 15 s, the win shows 7 s later
        // The win test runs 23 s in all, as long as the losing row below that leaves the mess, so
        // the mess alone decides the outcome.
        Ends(3f, true);
    }

    [Fact]
    public void Level15_TheMouseFetchesTheKeyWins()
    {
        Open<Level15>(LevelName.Level15);
        Harness.Do("OpenSuitcase");
        // The suitcase is opened and the mouse taken before it is used; after 4 s the key is used.
        // The row that only opens the suitcase loses after 8 s.
        Harness.Do("GetL15Mouse");
        Use("L15Mouse", "SetL15Mouse");
        Harness.Run(4f);
        Use("L15Key", "SetL15Key");
        Ends(3f, true);
    }

    [Fact]
    public void Level15_DisabledStopsTheSwimming()
    {
        var level = Open<Level15>(LevelName.Level15);
        level.gameObject.SetActive(false);
        // A count of 0 from DOKill means deactivating the level already stopped every tween on the
        // swimming transform.
        Assert.Equal(0, level.m_SwimTrans.DOKill());
    }

    [Fact]
    public void Level16_FourElementsWithoutFireWin()
    {
        Open<Level16>(LevelName.Level16);
        // Each of the four elements goes to GiftClick in turn, then GiftClick is sent once more
        // with nothing selected; the fire test below uses the same last step.
        foreach (var item in new[] { "L16Soil", "L16Wood", "L16Water", "L16Metal" }) Use(item, "GiftClick");
        Harness.Do("GiftClick");
        Ends(4f, true);
    }

    [Fact]
    public void Level16_FireLoses()
    {
        Open<Level16>(LevelName.Level16);
        Use("L16Fire", "GiftClick");
        Harness.Do("GiftClick");
        Ends(4f, false);
    }

    [Fact]
    public void Level17_TheSecondSeedWins()
    {
        Open<Level17>(LevelName.Level17);
        Use("L17Seed2", "RoleCClick");
        Ends(12f, true);
    }

    [Fact]
    public void Level18_ThreeCatchesWin()
    {
        Open<Level18>(LevelName.Level18);
        // The steps are spaced on the clock: HairClick, 1.5 s, a bare RoleCClick, 1 s, then the
        // calabash on WindowClick.
        Harness.Do("HairClick");
        Harness.Run(1.5f);
        Harness.Do("RoleCClick");
        Harness.Run(1f);
        Use("L18Calabash", "WindowClick");
        Ends(7f, true);
    }

    [Fact]
    public void Level19_TheTalismanFromTheSlateWins()
    {
        var level = Open<Level19>(LevelName.Level19);
        // A range of ..4 is the array's first four slates, and none may be enabled at the start.
        Assert.DoesNotContain(level.m_Slates[..4], s => s.enabled);
        foreach (var item in new[] { "L19Knife", "L19Cloth", "L19Time" }) Use(item, "SlateClick");
        Harness.Run(1.5f);
        // After the three items and 1.5 s, a bare SlateClick must give L19FHJ, which the bare
        // DishClick then follows.
        Harness.Do("SlateClick");
        Assert.True(Harness.Bag.HasItem("L19FHJ"));
        Harness.Do("DishClick");
        Ends(9f, true);
    }

    [Fact]
    public void Level20_TheKeyWins()
    {
        // The second bed sprite starts disabled.
        Assert.False(Open<Level20>(LevelName.Level20).m_SpriteBed[1].enabled);
        Use("L20Key", "SetL20Key");
        Ends(8f, true);
    }

    [Fact]
    public void Level21_ShadowThenMagicWins()
    {
        Open<Level21>(LevelName.Level21);
        // The shadow must come first; the row that uses the magic alone on RoleCClick loses.
        Use("L21Shadow", "SetL21Shadow");
        Use("L21Magic", "RoleCClick");
        Ends(8f, true);
    }

    [Fact]
    public void Level22_TheHoleThenTheHairWins()
    {
        Open<Level22>(LevelName.Level22);
        Harness.Do("HoleClick");
        Harness.Run(5f);
        Harness.Do("HairClick");
        Ends(13f, true);
    }

    [Fact]
    public void Level23_TheCrownFromTheSecondEggWins()
    {
        var level = Open<Level23>(LevelName.Level23);
        Assert.False(level.m_Birds[1].enabled);
        // The second bird starts disabled; after the egg and 2.5 s a bare RoleAClick comes before
        // the crown is used.
        Use("L23Egg2", "RoleAClick");
        Harness.Run(2.5f);
        Harness.Do("RoleAClick");
        Use("L23Crown", "SetL23Crown");
        Ends(7f, true);
    }

    [Fact]
    public void Level24_TheCutHairWins()
    {
        Open<Level24>(LevelName.Level24);
        // The row that takes the scissors straight to RoleBClick loses, so the cut hair has to be
        // the item used there.
        Use("L24Scissor", "SetL24Scissor");
        Harness.Run(1.5f);
        Use("L24Hair", "RoleBClick");
        Ends(4f, true);
    }

    [Fact]
    public void Level25_TheThirdDropEndsInTheCheatResult()
    {
        Open<Level25>(LevelName.Level25);
        Harness.Do("SOSClick");
        Harness.Run(4f);
        // Each of the three ManClick messages is followed by 5 s on the clock, after SOSClick and
        // a 4 s wait.
        for (int i = 0; i < 3; i++) { Harness.Do("ManClick"); Harness.Run(5f); }
        Ends(2f, true);
        // Beyond the win, the result window must show its first special object.
        Assert.True(Harness.Result().m_SpecialGo[0].activeSelf);
    }

    [Fact]
    public void Level26_TapePlugShelfThenFinishEndsInTheLateResult()
    {
        var level = Open<Level26>(LevelName.Level26);
        // Handler names are "Set" plus the item, such as SetL26Tape.
        foreach (var item in new[] { "L26Tape", "L26Plug", "L26Shelf" }) Use(item, "Set" + item);
        Harness.Run(19f);                       // FinalText's three parts, the first two without their last character
        Assert.Equal("Thank you for playing all the way", level.m_Texts[0].text);
        Assert.Equal("See you in our next game!", level.m_Texts[2].text);
        // Btn_Finish is sent as a message like the other handlers; after it the win must show the
        // second special object.
        Harness.Do("Btn_Finish");
        Ends(1f, true);
        Assert.True(Harness.Result().m_SpecialGo[1].activeSelf);
    }

    /// <summary>
    /// Each row opens a level, selects the item if given, sends the handler if given, and expects a
    /// loss after the given seconds; rows with neither test the time limit alone.
    /// </summary>
    [Theory]
    [InlineData(LevelName.Level14, null, null, 23f)]                 // the mess is still there at 15 s
    [InlineData(LevelName.Level15, null, null, 45f)]                 // the water rises for 40 s
    [InlineData(LevelName.Level15, null, "OpenSuitcase", 8f)]        // the mouse gets out
    [InlineData(LevelName.Level15, "L15Mouse", "RoleAClick", 4f)]
    [InlineData(LevelName.Level15, "L15Balloon", "RoleAClick", 4f)]
    [InlineData(LevelName.Level17, "L17Seed1", "RoleCClick", 14f)]
    [InlineData(LevelName.Level17, "L17AxeGold", "RoleAClick", 3f)]
    [InlineData(LevelName.Level17, "L17AxeMetal", "DemonClick", 4f)]
    [InlineData(LevelName.Level18, "L18Mouse", "WindowClick", 6f)]
    [InlineData(LevelName.Level19, null, "DishClick", 5f)]
    [InlineData(LevelName.Level19, null, "RoleBClick", 3f)]
    [InlineData(LevelName.Level21, "L21Magic", "RoleCClick", 8f)]    // no shadow given first
    [InlineData(LevelName.Level21, "L21Mirrow", "RoleCClick", 6f)]
    [InlineData(LevelName.Level22, null, "IceClick", 4f)]
    [InlineData(LevelName.Level22, null, "RoleDClick", 4f)]
    [InlineData(LevelName.Level23, null, "TurnTableClick", 8f)]
    [InlineData(LevelName.Level24, "L24Mirrow", "RoleBClick", 4f)]
    [InlineData(LevelName.Level24, "L24Scissor", "RoleBClick", 4f)]
    public void ALosingMoveOrWaitingTooLongLoses(LevelName name, string item, string handler, float seconds)
    {
        Open<LevelBase>(name);
        if (item != null) Harness.Select(item);
        if (handler != null) Harness.Do(handler);
        Ends(seconds, false);
    }
}
