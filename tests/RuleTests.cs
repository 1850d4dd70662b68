/*
 * Checks the rules the jobs rest on. Challenge's CompleteOne and GetNumber are called directly on
 * a built challenge. The other tests start the host to check new-player data, the last shipped
 * mission and the last arrow. Through Game each test has its own data folder, so Level can replace
 * mission 1 before Play.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the challenge's counts, stars, missions and the player's data.</summary>
public class RuleTests : Game
{
    /// <summary>
    /// The shared challenge: its main goals are what the hits below count down, and its side quests
    /// ask for one bird, one flying bird and one shark.
    /// </summary>
    static Challenge Goals() => new Challenge("goals", 1, 1, 1, 0, 0, 1, 0) { sideQuests = new SideQuest { numberBird = 1, numberBirdFly = 1, numberShark = 1 } };

    [Fact]
    public void CompleteOne_counts_the_goals_first_then_the_side_quests_and_sums_the_bonus()
    {
        // Bird2 is spent on the main numberBird before Bird0 reaches the side quest. The head shot
        // and BirdFly0 together clear numberBirdFly, and Shark finishes the side quests without
        // winning. Only the Hostage hit returns true. GetBonus sums every hit's bonus:
        // 5+5+20+10+5+10+5+10 = 70.
        var c = Goals();
        Assert.False(c.CompleteOne(new Bonus(Bonus.Type.Bird2, 5)));
        Assert.Equal(0, c.numberBird);
        c.CompleteOne(new Bonus(Bonus.Type.Bird0, 5));
        Assert.Equal(0, c.sideQuests.numberBird);
        c.CompleteOne(new Bonus(Bonus.Type.HeadBirdFly1, 20));
        c.CompleteOne(new Bonus(Bonus.Type.BirdFly0, 10));
        Assert.Equal(0, c.sideQuests.numberBirdFly);
        c.CompleteOne(new Bonus(Bonus.Type.Star, 5));
        Assert.Equal(1, c.numberStar);
        Assert.False(c.CompleteOne(new Bonus(Bonus.Type.Shark, 10)));
        Assert.True(c.sideQuests.CheckComplete());
        Assert.False(c.CompleteOne(new Bonus(Bonus.Type.Fish0, 5)));
        Assert.True(c.CompleteOne(new Bonus(Bonus.Type.Hostage, 10)));
        Assert.Equal(5 + 5 + 20 + 10 + 5 + 10 + 5 + 10, c.GetBonus());
    }

    [Fact]
    public void GetNumber_gives_each_kind_its_HUD_counter()
    {
        var c = Goals();
        // Bird2 maps to the Bird0 counter with 1 left, and a head shot maps to the BirdFly0
        // counter.
        Assert.Equal(Bonus.Type.Bird0, c.GetNumber(Bonus.Type.Bird2).type);
        Assert.Equal(1, c.GetNumber(Bonus.Type.Bird2).bonus);
        Assert.Equal(Bonus.Type.BirdFly0, c.GetNumber(Bonus.Type.HeadBirdFly0).type);
        Assert.Equal(Bonus.Type.Hostage, c.GetNumber(Bonus.Type.Hostage).type);
        Assert.Equal(Bonus.Type.Fish0, c.GetNumber(Bonus.Type.Fish0).type);
    }

    [Fact]
    public void A_new_player_has_the_shipped_missions_with_only_the_first_open()
    {
        // A new player has 0 coins, 5 energy, bow 0, maxMission 3 and only mission 1 open. Mission
        // 9 also reads -1, and a restart shows that the lookup kept no mission 9.
        Host.Start();
        Assert.Equal(new[] { 0, 5, 0, 3 }, new[] { Mine.coin, Mine.energy, Mine.bowUsing, Mine.maxMission });
        Assert.Equal(new[] { 0 }, Mine.bows);
        Assert.Equal(0, Mine.GetMission(1).numberStar);
        Assert.Equal(-1, Mine.GetMission(3).numberStar);
        Assert.Equal(-1, Mine.GetMission(9).numberStar);
        Host.Start();
        Assert.DoesNotContain(Mine.missions, m => m.mission == 9);
    }

    [Fact]
    public void Winning_the_last_mission_opens_the_next_for_a_download_and_a_later_loss_offers_Replay()
    {
        // Winning mission 3, the last shipped one, shows no ReplayNext and opens mission 4 with 0
        // stars. A later loss offers ReplayNext, which reopens mission 3.
        Player();
        Host.Start();
        Play(3);
        Fire(2, 2, 0, 3);
        Host.Wait(0.1f);
        Assert.Equal("0", Text("ItemBird0/Bird0"));
        Fire(-2, 2.4f, 0, 2);
        Host.Wait(0.2f);
        Assert.Equal("LEVEL 3", Text("PopupGameOver/txtLevel"));
        Assert.DoesNotContain("ReplayNext", Screen);
        Assert.Equal(0, Mine.GetMission(4).numberStar);
        Click("Home");
        Play(3);
        for (int i = 0; i < 4; i++) Fire(-5, 0, -5, 0);
        Host.Wait(0.5f);
        Assert.Contains("ReplayNext", Screen);
        Click("ReplayNext");
        Assert.Equal("MISSION 3", Text("Detail/txtMission"));
    }

    [Fact]
    public void The_last_arrow_wins_when_its_hit_completes_the_goals_and_loses_when_it_misses()
    {
        // A one-arrow level with one duck: the hit on the last arrow wins with 2 stars, and a miss
        // on it loses.
        Level(1, new Challenge("duck", 0, 0, 0, 1, 0, 0, 0) { numberLimitArrow = 1 }, ("Duck", new Vector3(0, -4, 0)));
        Host.Start();
        Play(1);
        var duck = Piece("Duck").transform.position;
        Fire(duck.x, duck.y + 0.5f, 0, -10);
        Host.Wait(1.5f);
        Assert.Equal("LEVEL 1", Text("PopupGameOver/txtLevel"));
        Assert.Contains("stars: 2", Screen);
        Click("Home");
        Play(1);
        Fire(-5, 0, -5, 0);
        Host.Wait(1);
        Assert.Equal("LEVEL 1", Text("PopupGameOver/txtLevel"));
        Assert.DoesNotContain("stars:", Screen);
    }

    [Fact]
    public void Arrows_destroyed_when_a_mission_ends_do_not_count_in_the_next()
    {
        Host.Start();
        Play(1);
        // Three arrows are still in play when the mission is left. After replaying, two edge shots
        // must not end the mission, which they would if the destroyed arrows were counted again.
        Fire(-2.5f, 2.2f, 0, 3);
        Fire(-2.5f, 2.2f, 0, 3);
        Fire(0, 0, 0, 2);
        Host.Wait(0.2f);
        Leave();
        Play(1);
        Fire(-5, 0, -5, 0);
        Fire(-5, 0, -5, 0);
        Host.Wait(0.5f);
        Assert.DoesNotContain("LEVEL 1", Screen);
    }
}
