/*
 * Tests that load the GamePlay scene through Host, play it frame by frame with Host.Run, and check
 * the Battle_Manager, the creature it controls and the attackers under its Angel_Pos. Many timing
 * checks bracket an event with two short runs, such as 2.9 s then 0.1 s, so each event is pinned
 * to a window of a few frames. The tests set static GamePlaydatas fields (rates, booster flags,
 * the interstitial count) directly, and these values stay in place for any later code that reads
 * them.
 */
using MergeAndRun;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The GamePlay scene, part by part, and the rules it rests on.</summary>
public class GamePlayTests
{
    /// <summary>
    /// These helpers are looked up again on every use, so after each Load they reach the newly
    /// built scene's objects.
    /// </summary>
    static Battle_Manager Battle => GamePlay_Manager.Battle_Manager;
    static Battle_Devil Creature => Battle.Main_Devil_Transfom.GetComponent<Battle_Devil>();
    static Transform Angels => Battle.Angel_Pos;
    static Angel Attacker(int i) => Angels.GetChild(i).GetComponent<Angel>();

    [Fact]
    public void The_creature_starts_full_the_backgrounds_wrap_and_the_distance_counts()
    {
        Load("GamePlay");
        Assert.Equal(GAMEPLAY_STATE.PLAY, GamePlay_Manager.GamePlay_State);
        Assert.Equal(1, Battle.Devil_Level);
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[0], Battle.Main_Devil_HP);
        Assert.Equal(1f, Creature.Devil_HP_Gauge.fillAmount);
        Assert.Equal("1", Creature.Devil_Level_Text.text);

        Host.Run(10);
        foreach (string panel in new[] { "Front_view_1", "Front_view_2", "Distant_view_1", "Distant_view_2", "Ground_1", "Ground_2" })
        {
            float x = ((RectTransform)GameObject.Find(panel).transform).anchoredPosition.x;
            // Each panel must lie inside its range and off any multiple of 800, which shows that
            // it has moved and wrapped during the 10 s.
            Assert.InRange(x, panel.StartsWith("Ground") ? -760 : -918, 800);
            Assert.NotEqual(0, x % 800);
        }
        Assert.InRange(GamePlay_Manager.GamePlay_UIManager.User_Current_Record, 95, 100);
        Assert.Equal(GamePlay_Manager.GamePlay_UIManager.User_Current_Record + "m", GameObject.Find("Distance_Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void An_attacker_comes_every_respawn_time_and_walks_to_the_creature_in_2s()
    {
        Load("GamePlay");
        Host.Run(2.9f);
        // The first attacker arrives between 2.9 and 3.0 s after the load.
        Assert.Equal(0, Angels.childCount);
        Host.Run(0.1f);
        Assert.Equal("Angel_lv1", Angels.GetChild(0).name);
        Assert.Equal(760, Angels.GetChild(0).position.x);
        Host.Run(1);
        // It moves 250 units in its first second, from 760 to 510, so after 2 s it would be at
        // 260.
        Assert.Equal(510, Angels.GetChild(0).position.x, 0);
        Host.Run(0.95f);
        Assert.Equal(1, Angels.childCount);
        Host.Run(0.1f);
        // The attacker is removed between 1.95 and 2.05 s after it appeared, which is the 2 s
        // walk.
        Assert.Equal(0, Angels.childCount);
    }

    [Fact]
    public void An_arriving_attacker_takes_its_HP_off_the_creature()
    {
        Load("GamePlay");
        // 5.05 s covers the 3 s spawn plus the 2 s walk of the first attacker, with a few frames
        // to spare.
        Host.Run(5.05f);
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[0] - GamePlaydatas.ANGEL_HP_Arr[0], Battle.Main_Devil_HP);
        Assert.Equal((float)Battle.Main_Devil_HP / GamePlaydatas.DEVIL_HP_Arr[0], Creature.Devil_HP_Gauge.fillAmount, 3);
        Assert.Equal("Hit", Trigger(Creature));
        Assert.True(Shown("Hit") && Shown("angel_ghost"));
        Assert.Contains("sound: collision", Printed);
        Assert.Contains("sound: angelDie", Printed);
        Assert.Equal(0, Angels.childCount);
    }

    [Fact]
    public void A_hit_equal_to_the_HP_drops_a_level_and_pauses_the_attackers_for_1s()
    {
        Load("GamePlay", 0.5f);
        Battle.Devil_Merge();
        // A level-2 creature whose HP equals one level-1 attacker's HP loses all of it on the
        // first arrival, so its level drops back to 1 with full level-1 HP and the run goes on.
        Battle.Main_Devil_HP = GamePlaydatas.ANGEL_HP_Arr[0];
        Host.Run(2.55f);
        Assert.Equal(1, Battle.Devil_Level);
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[0], Battle.Main_Devil_HP);
        Assert.Equal("LevelDown", Trigger(Creature));
        Assert.Contains("sound: levelDown", Printed);
        Assert.Equal(GAMEPLAY_STATE.PAUSE, GamePlay_Manager.GamePlay_State);
        Assert.Equal("Scare", Trigger(GameObject.Find("Devil_Set").transform.GetChild(1)));
        Assert.Equal(3, Angels.childCount);
        Angel walking = Attacker(1);
        float x = walking.transform.position.x;
        Host.Run(0.5f);
        // The attacker stays at the same x for half a second, which shows the level-down pause
        // stops the walk.
        Assert.Equal(x, walking.transform.position.x);

        // An arrival during the level-down does no harm.
        Attacker(0).gameObject.SendMessage("Angel_Move_End");
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[0], Battle.Main_Devil_HP);
        Assert.Equal(2, Angels.childCount);
        Host.Run(0.5f);
        // After 0.5 + 0.5 s the one-second pause is over, and 0.1 s later the attacker has moved
        // left again.
        Assert.Equal(GAMEPLAY_STATE.PLAY, GamePlay_Manager.GamePlay_State);
        Host.Run(0.1f);
        Assert.True(walking.transform.position.x < x);
    }

    [Fact]
    public void A_lethal_hit_at_level1_ends_the_run_and_every_second_game_shows_an_ad()
    {
        int ads = MergeAndRun_Manager.AdsManager.Interstitials_Shown;
        // Counting from 0, game 1 leaves Interstitial_Count at 1 with no new ad (1 / 2 = 0), and
        // game 2 returns it to 0 and shows one ad (2 / 2 = 1).
        GamePlaydatas.Interstitial_Count = 0;
        for (int game = 1; game <= 2; game++)
        {
            Load("GamePlay", 1);
            Battle.Main_Devil_HP = GamePlaydatas.ANGEL_HP_Arr[0];
            Host.Run(3.05f);
            Assert.Equal(GAMEPLAY_STATE.END, GamePlay_Manager.GamePlay_State);
            Assert.Equal("Die", Trigger(Creature));
            Assert.False(GamePlay_Manager.BG_Manager.isBGMoving);
            Assert.Equal(0, Angels.childCount);
            Assert.True(Shown("angel_ghost"));
            Host.Run(3.9f);
            // The game-over panel appears between 3.9 and 4.0 s after the run has ended.
            Assert.False(Shown("GameOver_Panel"));
            Host.Run(0.1f);
            Assert.True(Shown("GameOver_Panel"));
            Assert.Equal(game % 2, GamePlaydatas.Interstitial_Count);
            Assert.Equal(ads + game / 2, MergeAndRun_Manager.AdsManager.Interstitials_Shown);
        }
    }

    [Fact]
    public void Feeding_levels_the_creature_up_bigger_under_booster1_and_not_after_the_run()
    {
        Load("GamePlay");
        Host.Run(4);
        Battle.Devil_Merge();
        Assert.Equal(2, Battle.Devil_Level);
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[1], Battle.Main_Devil_HP);
        Assert.Equal(1f, Creature.Devil_HP_Gauge.fillAmount);
        Assert.Equal("2", Creature.Devil_Level_Text.text);
        Assert.True(Shown("levelup"));
        // Without booster 1 the creature keeps scale 1 at level 2, and merging to level 3 under
        // the booster scales it to 1.8.
        Assert.Equal(1, Battle.Main_Devil_Transfom.localScale.x);

        GamePlaydatas.isUsingBooster_1 = true;
        Battle.Devil_Merge();
        Assert.Equal(1.8f, Battle.Main_Devil_Transfom.localScale.x);

        GamePlay_Manager.GamePlay_State = GAMEPLAY_STATE.END;
        Battle.Devil_Merge();
        // The level was already 3 from the merge under booster 1, so 3 here means the merge after
        // END changed nothing.
        Assert.Equal(3, Battle.Devil_Level);
    }

    [Fact]
    public void Boosters_shield_stop_spawns_and_freeze_attackers_through_a_level_down()
    {
        Load("GamePlay", 1);
        GamePlaydatas.isUsingBooster_1 = true;
        Host.Run(3.05f);
        // With booster 1 on, the creature keeps its full HP although attackers are present.
        Assert.Equal(GamePlaydatas.DEVIL_HP_Arr[0], Battle.Main_Devil_HP);
        Assert.Equal(2, Angels.childCount);

        GamePlaydatas.isUsingBooster_1 = false;
        GamePlaydatas.isUsingBooster_2 = true;
        Angel frozen = Attacker(1);
        frozen.Angel_Paused_Booster();
        Assert.True(Shown("Booster_freeze_in"));
        float x = frozen.transform.position.x;
        Battle.Devil_Merge();
        // A level-2 creature with HP 1 drops a level on the next arrival; after 3 s it is back at
        // level 1, play has resumed, and the frozen attacker has not moved.
        Battle.Main_Devil_HP = 1;
        Host.Run(3);
        Assert.Equal(1, Battle.Devil_Level);
        Assert.Equal(GAMEPLAY_STATE.PLAY, GamePlay_Manager.GamePlay_State);
        Assert.Equal(1, Angels.childCount);
        Assert.Equal(x, frozen.transform.position.x);

        frozen.Angel_Play_Booster();
        Assert.False(Shown("Booster_freeze_in"));
        Assert.True(Shown("Booster_freeze_out"));
        Host.Run(0.2f);
        // Once booster 2's freeze ends, the attacker starts moving again within 0.2 s.
        Assert.True(frozen.transform.position.x < x);
    }

    [Fact]
    public void GameEndCheck_is_true_only_for_a_lethal_hit_at_level1()
    {
        Battle_Manager battle = new GameObject("Battle").AddComponent<Battle_Manager>();
        battle.Main_Devil_HP = 10;
        battle.Devil_Level = 1;
        // A hit of 10 ends the run when HP is 10 at level 1, a hit of 9 does not, and at level 2
        // even a hit of 10 does not.
        Assert.True(battle.GameEndCheck(10));
        Assert.False(battle.GameEndCheck(9));
        battle.Devil_Level = 2;
        Assert.False(battle.GameEndCheck(10));
    }

    [Theory]
    [InlineData(0, 0, 0, 1)]     // below the record distance
    [InlineData(1000, 0, 100, 2)]
    [InlineData(1000, 0, 0, 3)]
    public void The_attacker_level_is_1_below_the_record_distance_then_set_by_the_rates(float distance, int rate1, int rate2, int level)
    {
        // The original rate arrays are saved before the test and restored after the run, so later
        // tests see the usual values again.
        int[] rates1 = GamePlaydatas.ANGEL_HP_1_RATE_Arr, rates2 = GamePlaydatas.ANGEL_HP_2_RATE_Arr;
        Load("GamePlay", 10);
        // With a distance of 0, below the record, the level is 1 whatever the rates; at 1000,
        // rate1 0 with rate2 100 gives level 2, and both at 0 give level 3.
        GamePlaydatas.ANGEL_HP_1_RATE_Arr = new[] { rate1 };
        GamePlaydatas.ANGEL_HP_2_RATE_Arr = new[] { rate2 };
        GamePlay_Manager.GamePlay_UIManager.User_Current_Record = distance;
        Host.Run(10);
        GamePlaydatas.ANGEL_HP_1_RATE_Arr = rates1;
        GamePlaydatas.ANGEL_HP_2_RATE_Arr = rates2;
        Assert.Equal("Angel_lv" + level, Angels.GetChild(0).name);
        Assert.Equal(GamePlaydatas.ANGEL_HP_Arr[level - 1], Attacker(0).Angel_HP);
        // Counted from the end of the 10 s run, the attacker leaves between 1.45 + level/2 and
        // 1.55 + level/2 seconds later: from 1.95 to 2.05 s for level 1, and from 2.95 to 3.05 s
        // for level 3.
        Host.Run(1.45f + level / 2f);
        Assert.Equal(1, Angels.childCount);
        Host.Run(0.1f);
        Assert.Equal(0, Angels.childCount);
    }

    [Fact]
    public void No_attacker_spawns_while_paused()
    {
        Load("GamePlay");
        GamePlay_Manager.GamePlay_State = GAMEPLAY_STATE.PAUSE;
        // 4 s is past the roughly 3 s at which the first attacker appears in PLAY, so an empty
        // Angel_Pos shows that PAUSE holds spawns back.
        Host.Run(4);
        Assert.Equal(0, Angels.childCount);
    }
}
