/*
 * Plays levels to their wins and losses through Harness. Open starts a new install and the level.
 * Use puts an item in the bag, taps it, then sends a handler name to the level with SendMessage.
 * Ends runs the simulated clock on and asserts a win or a loss with no error logged. Do sends with
 * DontRequireReceiver, so a handler name the level lacks is dropped silently; each test is held
 * only by its final outcome and the asserts along the way. Select adds a missing item to the bag
 * before tapping it, so these tests don't prove the level hands that item out.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Harness;

// Job 3 (levels 0-12): each level played to its win through its own handlers, sent as the scene's
// operations send them (the item selected in the bag first), and its losses. The L3Phone pop: SceneTests.
public class LevelsATests
{
    [Fact]
    public void Level1_TheSpeakerByThePhoneWins()
    {
        Open<Level1>(LevelName.Level1);
        Use("L1SoundBox", "SetL1SoundBox");
        // Three seconds on the simulated clock, then a check that no result window is open yet;
        // Ends then adds 9 s more before it looks for the win.
        Harness.Run(3f);
        Assert.Null(Harness.Result());          // it waits for the phone to ring at 4 s
        Ends(9f, true);
    }

    [Fact]
    public void Level2_TheRemotesButtonOneWins()
    {
        Open<Level2>(LevelName.Level2);
        Harness.Do("ControlClick", "0");       // another button does nothing
        // The button number reaches the handler as the string parameter of the message.
        Harness.Do("ControlClick", "1");
        Ends(5f, true);
    }

    [Fact]
    public void Level10_TheWoodWins()
    {
        Open<Level10>(LevelName.Level10);
        Use("L10Wood", "SetL10Wood");
        Ends(6f, true);
    }

    [Fact]
    public void Level6_PoleGoddessThenTapWins()
    {
        var level = Open<Level6>(LevelName.Level6);
        // Both pole graphics start disabled, and the goddess must leave the bag once it is used;
        // the last RoleClick is sent with nothing selected.
        Assert.False(level.m_Poles[0].enabled || level.m_Poles[1].enabled);
        Use("L6Pole", "RoleClick");
        Use("L6Goddess", "RoleClick");
        Assert.False(Harness.Bag.HasItem("L6Goddess"));
        Harness.Do("RoleClick");
        Ends(4f, true);
    }

    [Fact]
    public void Level7_FluteFireWoodThenChickenWins()
    {
        var level = Open<Level7>(LevelName.Level7);
        Harness.Do("WoodClick");
        Assert.True(Harness.Bag.HasItem("L7Wood"));
        // Three flute uses, each followed by 1.6 s on the clock before the next tap.
        for (int i = 0; i < 3; i++) { Use("L7Flute", "RoleCClick"); Harness.Run(1.6f); }
        Harness.Bag.DeleteItem("L7Wood");       // the scene lights the wood at his fire
        // Select puts L7FireWood into the bag itself, since nothing in this test gets it there.
        Use("L7FireWood", "WoodClick");
        Harness.Run(6f);
        // Six seconds after the fire wood is used, the second m_Kun graphic must be enabled before
        // the Kun item is used on the same handler.
        Assert.True(level.m_Kun[1].enabled);
        Use("L7Kun", "RoleCClick");
        Ends(4f, true);
    }

    [Fact]
    public void Level9_SoapAndPeelThenTheSwitchWins()
    {
        Open<Level9>(LevelName.Level9);
        Use("L9Soap", "SetL9Soap");
        Use("L9BananaPeer", "SetL9BananaPeer");
        Harness.Do("SwitchClick");
        Ends(5f, true);
    }

    [Fact]
    public void Level4_TheMouseFromTheSuitcaseWins()
    {
        Open<Level4>(LevelName.Level4);
        Harness.Do("OpenSuitCase");
        Use("L4Mouse", "SetL4Mouse");
        Ends(9.5f, true);
    }

    [Fact]
    public void Level5_TheFirecrackerWins()
    {
        Open<Level5>(LevelName.Level5);
        Use("L5FireCracker", "SetL5FireCracker");
        Ends(7.5f, true);
    }

    [Fact]
    public void Level11_CalmHimThenTheNewestPhoneWins()
    {
        Open<Level11>(LevelName.Level11);
        // RoleBClick with nothing selected must give L11Phone1; L11Phone2 is then used up on the
        // same handler; L11Phone5 goes to WLClick, while the row with L11Phone3 there loses.
        Harness.Do("RoleBClick");
        Assert.True(Harness.Bag.HasItem("L11Phone1"));
        Use("L11Phone2", "RoleBClick");
        Assert.False(Harness.Bag.HasItem("L11Phone2"));
        Use("L11Phone5", "WLClick");
        Ends(6f, true);
    }

    [Fact]
    public void Level12_ShieldAndPillForB_Wins()
    {
        Open<Level12>(LevelName.Level12);
        Harness.Run(2.5f);                      // the countdown
        // RoleCClick with nothing selected must put L12Shield in the bag before the shield and the
        // pill both go to RoleBClick.
        Harness.Do("RoleCClick");
        Assert.True(Harness.Bag.HasItem("L12Shield"));
        Use("L12Shield", "RoleBClick");
        Use("L12DaLi", "RoleBClick");
        Ends(6f, true);
    }

    [Fact]
    public void Level8_CatAndMouseWithTheElectricGuitarWins()
    {
        var level = Open<Level8>(LevelName.Level8);
        level.m_Guitars[1].Visiable();         // as the scene's show/hide operation puts the electric guitar up
        // The losing test below differs in two ways: the mouse goes first, and the electric guitar
        // is never put up.
        Use("L8Cat", "GroundClick");
        Use("L8Mouse", "GroundClick");
        Ends(12f, true);
    }

    [Fact]
    public void Level8_WithoutTheElectricGuitarLoses()
    {
        Open<Level8>(LevelName.Level8);
        Use("L8Mouse", "GroundClick");
        Use("L8Cat", "GroundClick");
        Ends(12f, false);
    }

    [Fact]
    public void Level8_DisabledStopsItsEndlessLoops()
    {
        var level = Open<Level8>(LevelName.Level8);
        level.gameObject.SetActive(false);
        // DOKill returns the number of tweens it killed on its target, so a sum of 0 means that
        // deactivating the level already left no tween running on the hand or on the first
        // XiaoQiang graphic.
        Assert.Equal(0, level.m_RoleAHand.rectTransform.DOKill() + level.m_XiaoQiang[0].rectTransform.DOKill());
    }

    [Fact]
    public void Level13_ThawDryAndTakeTheManualWins()
    {
        Open<Level13>(LevelName.Level13);
        // Each use must leave its result in the bag before the next step: the fire wood gives
        // L13Water, and a bare BookClick follows the sun.
        Use("L13FireWood", "BookClick");
        Assert.True(Harness.Bag.HasItem("L13Water"));
        Use("L13Sun", "BookClick");
        Harness.Do("BookClick");
        Use("L13JiuYang", "RoleBClick");
        Ends(7f, true);
    }

    [Fact]
    public void Level3_TheIPodWins()
    {
        Open<Level3>(LevelName.Level3);
        Use("L3IPod", "SetL3IPod");
        Ends(6f, true);
    }

    [Fact]
    public void Level6_TheChickenOnThePoleLoses()
    {
        Open<Level6>(LevelName.Level6);
        Use("L6Pole", "RoleClick");
        Use("L6Chicken", "RoleClick");
        Harness.Do("RoleClick");
        Harness.Run(2.5f);
        Assert.Null(Harness.Result());
        Ends(4f, false);
    }

    [Fact]
    public void Level9_ThePeelWithoutSoapLoses()
    {
        Open<Level9>(LevelName.Level9);
        Use("L9BananaPeer", "SetL9BananaPeer");
        Harness.Do("SwitchClick");
        Ends(6f, false);
    }

    /// <summary>
    /// Each row opens a level, selects the item if there is one, sends the handler if there is one,
    /// then runs for the given seconds and expects the loss. Rows with neither item nor handler
    /// test the time limit alone; for example, Level1 left untouched for 33 s must end lost.
    /// </summary>
    [Theory]
    [InlineData(LevelName.Level4, "L4Scissor", "SetL4Scissor", 6f)]
    [InlineData(LevelName.Level5, "L5Fan", "SetL5Fan", 8f)]
    [InlineData(LevelName.Level7, "L7Lighter", "WoodClick", 9f)]
    [InlineData(LevelName.Level7, "L7Wood", "RoleCClick", 5f)]
    [InlineData(LevelName.Level11, "L11Phone3", "WLClick", 4f)]
    [InlineData(LevelName.Level11, null, "ComputerClick", 4f)]
    [InlineData(LevelName.Level13, null, "BookClick", 4f)]
    [InlineData(LevelName.Level13, "L13KuiHua", "RoleBClick", 4f)]
    [InlineData(LevelName.Level8, null, "RoleScissor", 4f)]
    [InlineData(LevelName.Level1, null, null, 33f)]
    [InlineData(LevelName.Level2, null, null, 14f)]
    [InlineData(LevelName.Level3, null, null, 24f)]
    [InlineData(LevelName.Level12, null, null, 16f)]
    public void ALosingMoveOrWaitingTooLongLoses(LevelName name, string item, string handler, float seconds)
    {
        // Open<LevelBase> suits every row, because the level is cast only to the base type.
        Open<LevelBase>(name);
        if (item != null) Harness.Select(item);
        if (handler != null) Harness.Do(handler);
        Ends(seconds, false);
    }
}
