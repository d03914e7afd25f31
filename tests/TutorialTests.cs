/*
 * Drives the Tutorial scene through Play's helpers: each test loads the scene, advances time with
 * Host.Run, drags with Host.Drag and closes panels by messaging Tutorial_Step_Manager. It then
 * checks which objects are shown, how many devils exist, their positions and levels, and the sound
 * lines printed. To_Step2 and To_Step4 replay the early steps so later tests start mid-tutorial.
 * The last tests set levels or the step counter directly, to check the merge and feed rules
 * outside the scripted flow.
 */
using MergeAndRun;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The Tutorial scene, step by step, and the rules it rests on.</summary>
public class TutorialTests
{
    /// <summary>
    /// Spawned devils are children of this transform, so childCount is the number of devils on the
    /// board.
    /// </summary>
    static Transform Devils => Tutorial_Manager.Merge_Manager.Devil_Set_Transform;
    static Tutorial_Merge_Devil Devil(int i) => Devils.GetChild(i).GetComponent<Tutorial_Merge_Devil>();
    /// <summary>
    /// Feeding replaces this child with a higher-level creature, so it is read anew on each use.
    /// </summary>
    static Transform Creature => GameObject.Find("Devil_Position").transform.GetChild(0);

    /// <summary>
    /// The 3.1 s wait covers the 1.5 s half-gauge point plus 1.6 s more, so one level 1 devil sits
    /// at (400, 400) when this returns.
    /// </summary>
    static void To_Step2()
    {
        Load("Tutorial");
        Send("Tutorial_Step_Manager", "Hide_Tutorial_Step1");
        Host.Run(3.1f);
    }

    /// <summary>
    /// Feeds that devil to the creature at y 900, then waits 1.1 s because step 3 shows between 0.9
    /// s and 1.1 s after a feed. The 0.3 s after closing step 3 lets the two new devils appear.
    /// </summary>
    static void To_Step4()
    {
        To_Step2();
        Host.Drag(400, 400, 400, 900);
        Host.Run(1.1f);
        Send("Tutorial_Step_Manager", "Hide_Tutorial_Step3");
        Host.Run(0.3f);
    }

    [Fact]
    public void Opening_shows_step1_and_sends_the_member_check_once_only_when_verified()
    {
        // The server lives for the whole run, so only the change in its count is checked.
        int sent = Game.Server.Member_Checks.Count;
        // With the send flag cleared and a manager booted with false, loading the scene must add
        // no check.
        GamePlaydatas.isFirstProtocol_Send = false;
        Object.Destroy(Manager);
        Manager = Game.Make_Manager(Game.Boot(false));
        Load("Tutorial");
        Assert.Equal(sent, Game.Server.Member_Checks.Count);

        // With the verified manager back, two loads add exactly one check.
        Object.Destroy(Manager);
        Manager = Game.Make_Manager(Url);
        Load("Tutorial");
        Load("Tutorial");
        Assert.Equal(sent + 1, Game.Server.Member_Checks.Count);
        Assert.Contains("sound: bgm", Printed);
        Assert.True(Shown("Tutorial_Step1"));
        foreach (string hidden in new[] { "Step3", "Step6", "Step7", "Arrow", "Finger2", "Finger4", "Finger5", "BlackBG" })
        {
            // The panel's name is the failure message, so a failed check names the panel.
            Assert.False(Shown("Tutorial_" + hidden), hidden);
        }
    }

    [Fact]
    public void Closing_step1_fills_the_gauge_then_pops_a_devil_and_shows_finger2()
    {
        Load("Tutorial");
        Send("Tutorial_Step_Manager", "Hide_Tutorial_Step1");
        Host.Run(1.5f);
        Assert.False(Shown("Tutorial_Step1"));
        Assert.True(Shown("Tutorial_Arrow"));
        // After 1.5 s the gauge's x scale is about 0.5, compared to one decimal place.
        Assert.Equal(0.5, GameObject.Find("Devil_Gauge").transform.localScale.x, 1);
        Assert.Equal(0, Devils.childCount);

        Host.Run(1.6f);
        Assert.Equal(1, Devil(0).devilLevel);
        Assert.Equal(new Vector3(400, 400, 0), Devils.GetChild(0).position);
        Assert.True(Shown("devil_spawn_anim"));
        Assert.False(Shown("Tutorial_Arrow"));
        Assert.True(Shown("Tutorial_BlackBG") && Shown("Tutorial_Finger2"));
    }

    [Fact]
    public void Feeding_the_devil_levels_the_creature_up_and_shows_step3_later()
    {
        To_Step2();
        // y 900 is over the creature, so the devil is used up and the creature's level goes from 1
        // to 2.
        Host.Drag(400, 400, 400, 900);
        Assert.Equal(2, Tutorial_Manager.Battle_Manager.Devil_Level);
        Assert.Equal("Battle_Devil_lv2", Creature.name);
        Assert.Equal("2", Creature.GetComponent<Battle_Devil>().Devil_Level_Text.text);
        Assert.True(Shown("levelup"));
        Assert.Contains("sound: levelUp", Printed);
        Assert.Contains("sound: devil_spawn_lv2", Printed);
        Assert.Equal(0, Devils.childCount);
        Assert.False(Shown("Tutorial_Finger2"));

        Host.Run(0.9f);
        Assert.False(Shown("Tutorial_Step3"));
        Host.Run(0.2f);
        Assert.True(Shown("Tutorial_Step3"));
    }

    [Fact]
    public void Closing_step3_pops_two_devils_and_shows_finger4()
    {
        To_Step4();
        Assert.False(Shown("Tutorial_Step3"));
        Assert.Equal(2, Devils.childCount);
        Assert.Equal(new Vector3(250, 300, 0), Devils.GetChild(0).position);
        Assert.Equal(new Vector3(550, 300, 0), Devils.GetChild(1).position);
        Assert.True(Devil(0).devilLevel == 1 && Devil(1).devilLevel == 1);
        Assert.True(Shown("Tutorial_Finger4"));
    }

    [Theory]
    [InlineData(300)] // on the devil
    [InlineData(240)] // on its Devil_Area
    public void A_devil_dropped_on_the_other_merges_into_a_level2_devil(float y)
    {
        // The merged devil stays where it was dropped, at 300 (the devil) or 240 (its Devil_Area).
        To_Step4();
        Host.Drag(250, 300, 550, y);
        Assert.Equal(1, Devils.childCount);
        Assert.Equal(2, Devil(0).devilLevel);
        Assert.Equal(new Vector3(550, y, 0), Devils.GetChild(0).position);
        Assert.Contains("sound: merge", Printed);
        Assert.False(Shown("Tutorial_Finger4"));
        Assert.True(Shown("Tutorial_Finger5"));
    }

    [Fact]
    public void The_second_feed_makes_level3_then_step6_and_step7_show()
    {
        To_Step4();
        // Merge at (550, 300), wait 0.3 s, then feed the level 2 devil to the level 2 creature to
        // make level 3.
        Host.Drag(250, 300, 550, 300);
        Host.Run(0.3f);
        Host.Drag(550, 300, 550, 900);
        Assert.Equal(3, Tutorial_Manager.Battle_Manager.Devil_Level);
        Assert.False(Shown("Tutorial_Finger5"));
        Host.Run(1.1f);
        Assert.True(Shown("Tutorial_Step6"));
        // No Host.Run comes between, so step 7 replaces step 6 as soon as step 6 is closed.
        Send("Tutorial_Step_Manager", "Hide_Tutorial_Step6");
        Assert.False(Shown("Tutorial_Step6"));
        Assert.True(Shown("Tutorial_Step7"));
    }

    [Fact]
    public void Step7_watch_again_restarts_the_tutorial_and_OK_loads_GamePlay_saving_the_clear()
    {
        // The clear key starts at 0 so the last assertion shows that OK wrote 1.
        PlayerPrefs.SetInt(GamePreference_Manager.IsTutorialClear_Key, 0);
        Load("Tutorial");
        Send("Tutorial_Step_Manager", "Hide_Tutorial_Step1");
        // Watch again puts the step counter back to 0 and hides the arrow that closing step 1
        // showed.
        Send("Tutorial_Step_Manager", "Tutorial_Step7_WatchAgain");
        Host.Run(0.1f);
        Assert.Equal(0, Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step);
        Assert.True(Shown("Tutorial_Step1"));
        Assert.False(Shown("Tutorial_Arrow"));

        Send("Tutorial_Step_Manager", "Tutorial_Step7_OK");
        Host.Run(0.1f);
        Assert.True(Shown("GamePlay_Manager"));
        Assert.False(Shown("Tutorial_Manager"));
        Assert.Equal(1, PlayerPrefs.GetInt(GamePreference_Manager.IsTutorialClear_Key));
    }

    [Fact]
    public void A_failed_drop_returns_the_devil_and_an_empty_merge_spot_keeps_it()
    {
        To_Step2();
        // y 50 is over neither a devil nor the creature, so the devil goes back to (400, 400) and
        // mergeFail plays.
        Host.Drag(400, 400, 400, 50);
        Assert.Equal(new Vector3(400, 400, 0), Devils.GetChild(0).position);
        Assert.Contains("sound: mergeFail", Printed);

        // A level 2 devil is not taken by the level 1 creature: it goes back and the creature
        // keeps level 1.
        Devil(0).devilLevel = 2;
        Host.Drag(400, 400, 400, 900);
        Assert.Equal(new Vector3(400, 400, 0), Devils.GetChild(0).position);
        Assert.Equal(1, Tutorial_Manager.Battle_Manager.Devil_Level);

        // A drop on an empty spot keeps the devil there, with nothing merged.
        Host.Drag(400, 400, 300, 500);
        Assert.Equal(new Vector3(300, 500, 0), Devils.GetChild(0).position);
        Assert.Equal(1, Devils.childCount);
    }

    [Fact]
    public void Merge_needs_another_devil_of_the_same_level_below_max()
    {
        Load("Tutorial");
        Tutorial_Manager.Merge_Manager.SpawnDevil_Lv1(new Vector3(250, 300, 0));
        Tutorial_Manager.Merge_Manager.SpawnDevil_Lv1(new Vector3(550, 300, 0));
        Host.Run(0.3f);
        // Two level 4 devils merge in neither direction, and then levels 1 and 2 do not merge
        // either.
        Devil(0).devilLevel = Devil(1).devilLevel = 4;
        Host.Drag(250, 300, 550, 300);
        Host.Drag(550, 300, 250, 300);
        Devil(0).devilLevel = 1;
        Devil(1).devilLevel = 2;
        Host.Drag(250, 300, 550, 300);
        Assert.Equal(2, Devils.childCount);
        // "sound: mergeFail" also contains "sound: merge", so this shows that these refused drops
        // play neither sound.
        Assert.DoesNotContain("sound: merge", Printed);
    }

    [Fact]
    public void Feed_needs_the_creature_level_below_max()
    {
        Load("Tutorial");
        Tutorial_Manager.Merge_Manager.SpawnDevil_Lv1(new Vector3(400, 400, 0));
        Host.Run(0.3f);
        // A feed is refused with both at 5: the creature stays at 5 and the devil goes back.
        Devil(0).devilLevel = Tutorial_Manager.Battle_Manager.Devil_Level = 5;
        Host.Drag(400, 400, 400, 900);
        Assert.Equal(5, Tutorial_Manager.Battle_Manager.Devil_Level);
        Assert.Equal(new Vector3(400, 400, 0), Devils.GetChild(0).position);
    }

    [Fact]
    public void The_step_counter_moves_the_panels_only_at_its_own_steps()
    {
        Load("Tutorial");
        // Called with the counter still at 0, Game_Start does not show Finger2.
        Tutorial_Manager.Merge_Manager.Game_Start();
        Assert.False(Shown("Tutorial_Finger2"));

        // At step 2 set by hand, the feed still raises the level, but step 3 and step 6 stay
        // hidden.
        Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step = 2;
        Host.Run(0.3f);
        Host.Drag(400, 400, 400, 900);
        Host.Run(1.1f);
        Assert.Equal(2, Tutorial_Manager.Battle_Manager.Devil_Level);
        Assert.False(Shown("Tutorial_Step3") || Shown("Tutorial_Step6"));

        // Set_Tutorial_Step_4 spawns the two devils. The merge works, but Finger4 stays and
        // Finger5 stays hidden.
        Tutorial_Manager.Tutorial_Step_Manager.Tutorial_step = 4;
        Tutorial_Manager.Merge_Manager.Set_Tutorial_Step_4();
        Host.Run(0.3f);
        Host.Drag(250, 300, 550, 300);
        Assert.Equal(2, Devil(0).devilLevel);
        Assert.True(Shown("Tutorial_Finger4"));
        Assert.False(Shown("Tutorial_Finger5"));
    }
}
