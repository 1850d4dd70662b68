/*
 * Drives the whole game through the host, one job per test. Each test starts the host (or builds
 * the Loading scene), clicks buttons by name and swipes between screen points. It fires arrows
 * straight from the prefab with Fire and advances time with Host.Wait. It then checks the HUD
 * text, the player's data in Mine and the pieces under the mission transform. Through the Game
 * base each test gets a fresh persistent data folder that Player, Level and Storage fill before
 * the game reads it. Dispose fails the test if the engine logged any error, even when its own
 * asserts pass.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job the game offers, through the Play scene as the host builds it.</summary>
public class JobTests : Game
{
    /// <summary>
    /// from is the start point of every aimed drag. A drag from it to rescue is the shot that frees
    /// the mission 1 hostage, and a drag to (640, 700) is the usual plain shot.
    /// </summary>
    static readonly Vector2 from = new Vector2(540, 960), rescue = new Vector2(457, 569);

    [Fact]
    public void Splash_fades_and_grows_the_logo_then_opens_Play()
    {
        // Builds the Loading scene by hand instead of calling Host.Start, so the splash itself
        // runs. The prefabs and the Play scene are registered first so the splash has a scene to
        // open.
        Engine.Reset();
        Prefabs.Register();
        Engine.scenes["Play"] = Scenes.Play;
        Engine.Build(Scenes.Loading);
        // At 1.5 s the logo is fully opaque, scaled to between 1.1 and 1.19, and no UIManager
        // exists yet. After 0.6 s more, Play has been built and the logo is gone.
        Host.Wait(1.5f);
        var logo = Host.Find<Image>("Logo");
        Assert.Equal(1, logo.color.a);
        Assert.InRange(logo.transform.localScale.x, 1.1f, 1.19f);
        Assert.Null(UnityEngine.Object.FindObjectOfType<UIManager>());
        Host.Wait(0.6f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UIManager>());
        Assert.Null(Host.Find<Image>("Logo"));
    }

    [Fact]
    public void Home_shows_menu_coin_energy_music_clouds_and_birds()
    {
        // No Player call, so these are the new-player defaults: 0 coins and 5 energy on the home
        // screen.
        Host.Start();
        Assert.Contains("buttons: Play  Shop  Setting", Screen);
        Assert.Equal("0", Text("Home/Coin"));
        Assert.Equal("5", Text("Home/Energy"));
        Assert.True(Host.Find<AudioSource>("bg").isPlaying);
        Assert.Equal(9f / 16f, Camera.main.aspect);
        var cloud = Host.Find<Transform>("cloudfly").position;
        // The cloud has moved after one second. After 30 s more, the enviroment transform is
        // expected to hold exactly four children.
        Host.Wait(1);
        Assert.NotEqual(cloud, Host.Find<Transform>("cloudfly").position);
        Host.Wait(30);
        Assert.Equal(4, Host.Find<Transform>("enviroment").childCount);
    }

    [Fact]
    public void Play_opens_the_missions_and_the_guide_only_the_first_time()
    {
        Host.Start();
        Click("Play");
        Assert.Contains("GuideClose", Screen);
        Assert.Contains("Mission1", Screen);
        Click("GuideClose");
        Click("MissionBack");
        Assert.Contains("buttons: Play  Shop  Setting", Screen);
        // Host.Start again reuses the same data folder, so the guide closed on the first Play is
        // not shown a second time.
        Host.Start();
        Click("Play");
        Assert.DoesNotContain("GuideClose", Screen);
    }

    [Fact]
    public void Mission_list_shows_stars_locks_and_the_detail()
    {
        Host.Start();
        Click("Play");
        // Mission 1 is open with no stars, drawn as starBlack. Mission 2 carries a lock, so
        // clicking it opens no detail panel.
        Assert.Equal("starBlack", Host.Find<Image>("Mission1/star0").sprite.name);
        Assert.NotNull(Host.Find<Image>("Mission2/lock"));
        Click("Mission2");
        Assert.DoesNotContain("DetailPlay", Screen);
        Click("Mission1");
        Assert.Equal("MISSION 1", Text("Detail/txtMission"));
        // The detail text lists the arrow limit and the main goal, then the side quests of the
        // shipped mission 1.
        Assert.Equal("Limit 3 arrows\nRescue 1 hostage\n Sidequests: \nMake 1 birds fly", Text("Detail/txtChalenge"));
        Click("DetailBack");
        Assert.Contains("Mission1", Screen);
        Assert.DoesNotContain("DetailPlay", Screen);
    }

    [Fact]
    public void Starting_a_mission_costs_energy_places_the_level_and_shows_the_HUD()
    {
        // Energy 1 allows exactly one start. Play takes it to 0, and the second Play after Leave
        // is refused with a notification.
        Player(energy: 1);
        Host.Start();
        Play(1);
        Assert.Equal(0, Mine.energy);
        // The shipped mission 1 places these four clones under the mission transform in this
        // order; Piece finds them by name prefix.
        Assert.Equal(new[] { "Hostage(Clone)", "Star(Clone)", "Bird0(Clone)", "Wood(Clone)" },
            Enumerable.Range(0, Mission.childCount).Select(i => Mission.GetChild(i).name));
        Assert.Equal(new Vector3(2, 3.5f, 0), Piece("Hostage").transform.position);
        // The HUD counters start at the challenge's limit of 3 arrows and its 1 hostage.
        Assert.Equal("3", Text("ItemArrow/Arrow"));
        Assert.Equal("1", Text("ItemHostage/Hostage"));
        Leave();
        Play(1);
        Assert.Equal("You have not enought energy!", Text("Notification/txtMessenge"));
    }

    [Fact]
    public void A_drag_aims_and_a_release_shoots_after_the_reload()
    {
        Host.Start();
        Play(1);
        // The first drag comes while the bow is still reloading after the start, so no arrow
        // appears. After 0.7 s more, a drag down and right fires one.
        Host.Swipe(from, new Vector2(540, 900), 1);
        Assert.Null(Piece("Arrow"));
        Host.Wait(0.7f);
        Host.Swipe(from, new Vector2(640, 700));
        var arrow = Piece("Arrow");
        Assert.Equal("2", Text("ItemArrow/Arrow"));
        // The arrow leaves opposite to the drag, up and to the left, at about 11 with the starting
        // bow. It uses one of the 3 arrows.
        var v = arrow.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(11, v.magnitude, 0.3f);
        Assert.True(v.x < 0 && v.y > 0);
        // A second drag at once falls inside the reload, so the count stays at 2.
        Host.Swipe(from, new Vector2(640, 700));
        Assert.Equal("2", Text("ItemArrow/Arrow"));
        // With the arrow count forced to 0, the first arrow is gone after 3 s, and a drag after
        // the reload fires nothing.
        GamePlayManager.Instance.player.arrow = 0;
        Host.Wait(3);
        Assert.Null(Piece("Arrow"));
        Host.Swipe(from, new Vector2(640, 700));
        Assert.Null(Piece("Arrow"));
        Leave();
        // Leaving and playing again restores the full 3 arrows. A drag that ends where it began
        // spends none.
        Play(1);
        Host.Swipe(from, from);
        Assert.Equal("3", Text("ItemArrow/Arrow"));
    }

    [Fact]
    public void Arrows_turn_stick_die_at_the_edges_and_count_once()
    {
        Host.Start();
        Play(1);
        // After 0.1 s the arrow's z angle follows the direction of its velocity, to within 3
        // degrees.
        var flying = Fire(0, -2, 3, 3);
        Host.Wait(0.1f);
        var v = flying.GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(flying.transform.eulerAngles.z - Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg, 0, 3);
        var wood = Piece("Wood");
        // Fired upward into the Wood, the arrow becomes a child of the Wood and loses its
        // Rigidbody2D, so it stays put.
        var stuck = Fire(-2.5f, 2.2f, 0, 3);
        Host.Wait(0.3f);
        Assert.Equal(wood.transform, stuck.transform.parent);
        Assert.Null(stuck.GetComponent<Rigidbody2D>());
        // The first arrow has flown off and been destroyed. Unity's overloaded == makes a
        // destroyed object equal null.
        Host.Wait(3);
        Assert.True(flying == null);
        Assert.DoesNotContain("LEVEL 1", Screen);
        // This edge shot is the third arrow of the limit of 3. It ends the mission as a loss with
        // Replay, so the stuck arrow still in the Wood counted only once.
        Fire(-5, 0, -5, 0);
        Host.Wait(0.5f);
        Assert.Contains("LEVEL 1", Screen);
        Assert.NotNull(Host.Find<Transform>("imgReplay"));
    }

    [Fact]
    public void Cutting_the_rope_frees_the_hostage_and_wins()
    {
        Host.Start();
        Play(1);
        // The Hostage component is reached through the Rope on the placed piece.
        var hostage = Piece("Hostage").GetComponent<Rope>().hostage;
        // An arrow fired up at the hostage brings its life bar's x scale to about 0.8.
        Fire(2, 0.5f, 0, 3);
        Host.Wait(0.2f);
        Assert.Equal(0.8f, hostage.sliderLive.transform.localScale.x, 0.02f);
        // The rescue drag cuts the rope. Within 1.5 s the hostage is free and the win popup shows
        // one star.
        Host.Swipe(from, rescue);
        Host.Wait(1.5f);
        Assert.True(hostage.free);
        Assert.Equal("LEVEL 1", Text("PopupGameOver/txtLevel"));
        Assert.Contains("stars: 1", Screen);
    }

    [Fact]
    public void A_hostage_whose_time_runs_out_dies_and_the_mission_is_lost()
    {
        Host.Start();
        Play(1);
        // At 69 s the hostage's timer has not yet ended the mission. By 70.5 s it has, and the
        // popup shows no stars, which marks a loss.
        Host.Wait(69);
        Assert.DoesNotContain("LEVEL 1", Screen);
        Host.Wait(1.5f);
        Assert.Contains("LEVEL 1", Screen);
        Assert.DoesNotContain("stars:", Screen);
    }

    [Fact]
    public void Targets_give_their_bonus_once_and_stones_bounce_arrows()
    {
        // Player() with its defaults opens missions 1 to 3, so Play(2) and Play(3) are allowed.
        Player();
        Host.Start();
        Play(1);
        // Two arrows hitting mission 1's targets, one up and one down, earn 10 coins together.
        // Bird0 is gone within 10 s.
        Fire(-1.5f, 1.8f, 0, 3);
        Fire(-2.5f, 3.7f, 0, -3);
        Host.Wait(0.5f);
        Assert.Equal("10", Text("UIGamePlay/txtCoinGame"));
        Host.Wait(10);
        Assert.Null(Piece("Bird0"));
        Leave();
        Play(2);
        var bird = Piece("Bird1").transform;
        var perch = bird.position;
        // In mission 2 a drag shot earns 5 coins and plays ChamChim, and Bird1 moves more than 0.5
        // from its perch within a second.
        Host.Swipe(new Vector2(540, 960), new Vector2(440, 600));
        Host.Wait(0.8f);
        Assert.Equal("5", Text("UIGamePlay/txtCoinGame"));
        Assert.True(Host.Find<AudioSource>("ChamChim").isPlaying);
        Host.Wait(1);
        Assert.True((bird.position - perch).magnitude > 0.5f);
        // An arrow fired left bounces back, so its x velocity turns positive, and the total then
        // reads 6.
        var arrow = Fire(3.6f, 0.5f, -6, 0);
        Host.Wait(0.3f);
        Assert.True(arrow.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Equal("6", Text("UIGamePlay/txtCoinGame"));
        // A shot at the corner bounces as well, and the total stays at 6, so no bonus is paid
        // twice.
        var corner = Fire(1.6f, 0.85f, 3, 0);
        Host.Wait(0.15f);
        Assert.True(corner.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal("6", Text("UIGamePlay/txtCoinGame"));
    }

    [Fact]
    public void Head_shots_drop_the_bird_and_its_bomb_and_crates_ducks_and_fish_are_hit()
    {
        Player();
        Host.Start();
        Play(3);
        // BirdFly0 is hidden so that only BirdFly1 can be hit.
        Piece("BirdFly0").SetActive(false);
        var bird = Piece("BirdFly1");
        // Starts a fast horizontal arrow 0.45 beyond the head, on the head's side of the body,
        // moving toward the body, so the arrow meets the head first.
        void HeadShot(GameObject flyer)
        {
            var head = flyer.GetComponentInChildren<Head>().transform.position;
            float side = head.x > flyer.transform.position.x ? 1 : -1;
            Fire(head.x + side * 0.45f, head.y, -side * 10, 0);
            Host.Wait(0.1f);
        }
        HeadShot(bird);
        // A head shot pays 20, clears the fly parameter and sets the Bom's fly flag.
        Assert.Equal("20", Text("UIGamePlay/txtCoinGame"));
        Assert.False(bird.GetComponent<Animator>().GetBool("fly"));
        Assert.True(Piece("Bom").GetComponent<Bom>().fly);
        var crate = Piece("HopGo");
        // An arrow fired up into the HopGo sticks in it and gives it an upward velocity.
        var arrow = Fire(-1.5f, -0.1f, 0, 6);
        Host.Wait(0.1f);
        Assert.Equal(crate.transform, arrow.transform.parent);
        Assert.True(crate.GetComponent<Rigidbody2D>().velocity.y > 0);
        Leave();
        Play(2);
        // Duck and Fish0 are each hit from 0.5 above, for 5 coins each, 10 in all. Both are gone
        // within 3 s.
        foreach (var name in new[] { "Duck", "Fish0" })
        {
            var target = Piece(name).transform.position;
            Fire(target.x, target.y + 0.5f, 0, -10);
        }
        Host.Wait(0.2f);
        Assert.Equal("10", Text("UIGamePlay/txtCoinGame"));
        Host.Wait(3);
        Assert.Null(Piece("Duck"));
        Assert.Null(Piece("Fish0"));
        Leave();
        // Replaces mission 1 with a test level holding one BirdFly0 and a side quest of one head
        // shot. The head shot wins with 2 stars.
        Level(1, new Challenge("head", 0, 0, 1, 0, 0, 0, 0) { sideQuests = new SideQuest { headShotBirdFly = 1 } }, ("BirdFly0", new Vector3(0, 4, 0)));
        Play(1);
        HeadShot(Piece("BirdFly0"));
        Host.Wait(3);
        Assert.Contains("stars: 2", Screen);
    }

    [Fact]
    public void Turners_redirect_black_holes_split_and_platforms_carry()
    {
        Player();
        Host.Start();
        Play(3);
        // In mission 3 an arrow fired up into the turner leaves moving right at about 16. It is
        // found as the first Rigidbody2D whose name starts with Arrow.
        Fire(2, -0.6f, 0, 4);
        Host.Wait(0.1f);
        var turned = Enumerable.Range(0, Mission.childCount).Select(i => Mission.GetChild(i).GetComponent<Rigidbody2D>()).First(b => b != null && b.name.StartsWith("Arrow"));
        Assert.Equal(16, turned.velocity.x, 0.5f);
        // An arrow fired into the black hole splits, leaving two Arrow components with
        // CreateBuyHoldBlack set.
        Fire(0, 0, 0, 5);
        Host.Wait(0.2f);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Arrow>().Count(a => a.CreateBuyHoldBlack));
        Leave();
        Play(2);
        Host.Wait(1.5f);
        Assert.Equal(Piece("Hostage").transform, UnityEngine.Object.FindObjectOfType<Hostage>().transform.parent);
        Leave();
        // Test level: a DiChuyenQuaVeLenXuong platform under one hostage, with a second hostage at
        // x = -3. Freeing the first puts it on the platform as a child. It then rides right by
        // more than 1 at the same height, while the other never moves.
        Level(1, new Challenge("two", 2, 0, 0, 0, 0, 0, 0), ("DiChuyenQuaVeLenXuong", new Vector3(0, 1, 0)), ("Hostage", new Vector3(0, 4.5f, 0)), ("Hostage", new Vector3(-3, 4.5f, 0)));
        Play(1);
        var platform = Piece("DiChuyenQuaVeLenXuong").transform;
        var freed = Piece("Hostage").GetComponent<Rope>().hostage.transform;
        // Child 2 is the second Hostage in the level's list, after the platform and the first
        // hostage.
        var other = Mission.GetChild(2).GetComponent<Rope>().hostage.transform;
        var hanging = other.position;
        Fire(0, 3.8f, 0, 5);
        Host.Wait(1);
        Assert.Equal(platform, freed.parent);
        var left = freed.position;
        Assert.True(left.x < 0);
        Host.Wait(2.5f);
        Assert.True(freed.position.x > left.x + 1);
        Assert.Equal(left.y, freed.position.y, 0.01f);
        Assert.Equal(hanging, other.position);
    }

    [Fact]
    public void A_bomb_cut_down_falls_into_the_wave_and_kills_the_shark()
    {
        Player();
        Host.Start();
        Play(2);
        var bom = Piece("Bom").GetComponent<Bom>();
        var shark = Piece("Shark");
        // The arrow cuts the Bom down, setting fly. The Bom falls into the Wave and is destroyed
        // within 1.6 s, paying 10 coins, and the shark is destroyed 2.1 s later.
        Fire(1.5f, -0.4f, 0, 12);
        Host.Wait(0.1f);
        Assert.True(bom.fly);
        Host.Wait(1.5f);
        Assert.True(bom == null);
        Assert.Equal("10", Text("UIGamePlay/txtCoinGame"));
        Host.Wait(2.1f);
        Assert.True(shark == null);
    }

    [Fact]
    public void The_shark_leaves_after_two_meals_and_counts()
    {
        Player();
        Host.Start();
        Play(2);
        var shark = Piece("Shark");
        // Two Bird0 clones dropped on the shark 0.1 s apart are eaten. The two meals pay 10 coins,
        // and the shark is gone 2.1 s after that.
        for (int i = 0; i < 2; i++)
        {
            var bird = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Bird0") as GameObject, Mission);
            bird.transform.position = shark.transform.position;
            Host.Wait(0.1f);
        }
        Host.Wait(2);
        Assert.Equal("10", Text("UIGamePlay/txtCoinGame"));
        Host.Wait(2.1f);
        Assert.True(shark == null);
    }

    [Fact]
    public void The_shark_eats_a_falling_hostage_and_the_mission_is_lost()
    {
        Player();
        Host.Start();
        Play(2);
        var shark = Piece("Shark").transform.position;
        // A freed hostage is placed 2.6 above the shark with the DistanceJoint2D on its second
        // child disabled, so it drops. The Wave's trigger check is off. Within a second the
        // mission is lost with no stars.
        var hostage = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Hostage") as GameObject, Mission);
        hostage.GetComponentInChildren<Hostage>().free = true;
        hostage.transform.position = shark + new Vector3(0, 2.6f, 0);
        hostage.transform.GetChild(1).GetComponent<DistanceJoint2D>().enabled = false;
        Piece("Wave").GetComponent<Wave>().allowCheckTrigger = false;
        Host.Wait(1);
        Assert.Contains("LEVEL 2", Screen);
        Assert.DoesNotContain("stars:", Screen);
    }

    [Fact]
    public void Winning_credits_coins_saves_stars_opens_the_next_mission_and_Next_shows_it()
    {
        // Both targets and the rescue pay 20 coins and 3 stars. Energy is back at 5 although the
        // start spent one, and mission 2 opens with 0 stars.
        Host.Start();
        Play(1);
        Fire(-1.5f, 1.8f, 0, 3);
        Fire(-2.5f, 3.7f, 0, -3);
        Host.Swipe(from, rescue);
        Host.Wait(3);
        Assert.Equal("LEVEL 1", Text("PopupGameOver/txtLevel"));
        Assert.Equal("20", Text("PopupGameOver/txtCoin"));
        Assert.Contains("stars: 3", Screen);
        Assert.Equal(20, Mine.coin);
        Assert.Equal(5, Mine.energy);
        Assert.Equal(0, Mine.GetMission(2).numberStar);
        // ReplayNext after a win opens the next mission's detail. Mission 1 then shows its third
        // star, and mission 2 is open.
        Click("ReplayNext");
        Assert.Equal("MISSION 2", Text("Detail/txtMission"));
        Click("DetailBack");
        Assert.Equal("starYellow", Host.Find<Image>("Mission1/star2").sprite.name);
        Assert.NotNull(Host.Find<Text>("Mission2/txtMission"));
        Click("MissionBack");
        Assert.Equal("20", Text("Home/Coin"));
        Play(1);
        // A loss by three arrows off the edge pays 0 coins and offers no X2Coin.
        for (int i = 0; i < 3; i++) Fire(-5, 0, -5, 0);
        Host.Wait(2);
        Assert.Equal("0", Text("PopupGameOver/txtCoin"));
        Assert.DoesNotContain("txtCoinX2", Screen);
    }

    [Fact]
    public void X2Coin_credits_the_coins_again_once()
    {
        // The rescue alone pays 10. X2Coin credits it again for 20, then the button is gone, so a
        // second click fails and the coins stay 20.
        Host.Start();
        Play(1);
        Host.Swipe(from, rescue);
        Host.Wait(2);
        Click("X2Coin");
        Assert.Equal(20, Mine.coin);
        Assert.False(Host.Click("X2Coin"));
        Assert.Equal(20, Mine.coin);
    }

    [Fact]
    public void Pause_stops_time_and_Home_asks_first()
    {
        Host.Start();
        Play(1);
        // Pause sets timeScale to 0 and hides the level's objects from the screen text. Resume,
        // and closing the game settings, both put it back to 1.
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("object", Screen);
        Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Click("Pause");
        Click("SettingGame");
        Click("SettingGameClose");
        Assert.Equal(1, Time.timeScale);
        Click("Pause");
        Click("HomeGame");
        // Home asks first. No returns to the running level; Leave's Yes goes home and empties the
        // mission transform.
        Assert.Equal("Do you want exit this level ?", Text("Notification/txtMessenge"));
        Click("No");
        Assert.Contains("object Hostage", Screen);
        Leave();
        Assert.Contains("Play  Shop  Setting", Screen);
        Assert.Equal(0, Mission.childCount);
    }

    [Fact]
    public void Settings_mute_music_and_sounds_and_set_volumes()
    {
        Host.Start();
        Click("Setting");
        var bg = Host.Find<AudioSource>("bg");
        // Muting music sets bg's volume to 0 and shows muteMusic, and the button click plays the
        // first sound. After Sound is muted, the Shop click plays nothing.
        Click("Music");
        Assert.Equal(0, bg.volume);
        Assert.NotNull(Host.Find<Image>("Music/muteMusic"));
        var click = SoundManager.Instance.sounds[0];
        Assert.True(click.isPlaying);
        Click("Sound");
        Host.Wait(1);
        Click("SettingClose");
        Click("Shop");
        Assert.False(click.isPlaying);
        Click("ShopBack");
        Click("Setting");
        // Sliding music to 0.5 sets bg's volume to 0.5 and clears muteMusic.
        Host.Slide("SliderMusic", 0.5f);
        Assert.Equal(0.5f, bg.volume);
        Assert.False(SoundManager.Instance.muteMusic);
    }

    [Fact]
    public void The_shop_sells_bows_for_coins_and_the_next_shot_uses_the_bow()
    {
        // 300 coins are refused for Bow4 but buy Bow3 exactly, leaving 0 and equipping it.
        // Clicking Bow0 then Bow3 leaves bow 3 in use.
        Player(coin: 300);
        Host.Start();
        Click("Shop");
        Click("Bow4");
        Assert.Equal("You have not enought coin!", Text("Notification/txtMessenge"));
        Click("NotifyOK");
        Click("Bow3");
        Assert.Equal(0, Mine.coin);
        Assert.Equal(3, Mine.bowUsing);
        Assert.Equal("Bow 3 range 650 speed 0.5: Using", Text("Bow3/txtBow"));
        Click("Bow0");
        Click("Bow3");
        Assert.Equal(3, Mine.bowUsing);
        Click("ShopBack");
        Play(1);
        // With bow 3 the bow sprite is bow10, and a shot leaves at about 15 instead of 11. The
        // arrow's fourth child is active 0.05 s later.
        Assert.Equal("bow10", GamePlayManager.Instance.player.archery.sprite.name);
        Host.Swipe(from, new Vector2(640, 700));
        var arrow = Piece("Arrow");
        Assert.Equal(15, arrow.GetComponent<Rigidbody2D>().velocity.magnitude, 0.3f);
        Host.Wait(0.05f);
        Assert.True(arrow.transform.GetChild(3).gameObject.activeSelf);
    }

    void Storage(params int[] levels)
    {
        // Writes a storage folder with MaxLevel.txt set to 5. Each given level is a copy of the
        // shipped level 1 with Rescue replaced by Downloaded, so a test can tell which copy
        // loaded. FIREBASE_STORAGE_DIR is then pointed at the folder, and any level between the
        // open ones and 5 that is not listed makes the update fail.
        var dir = Path.Combine(data, "storage");
        Directory.CreateDirectory(Path.Combine(dir, "Level"));
        File.WriteAllText(Path.Combine(dir, "MaxLevel.txt"), "5");
        foreach (var n in levels)
            File.WriteAllText(Path.Combine(dir, "Level", n + ".txt"),
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Level", "1.txt")).Replace("Rescue", "Downloaded"));
        Environment.SetEnvironmentVariable("FIREBASE_STORAGE_DIR", dir);
    }

    [Fact]
    public void Missing_levels_are_downloaded_when_the_player_says_yes()
    {
        // With missions 1 to 4 open and levels 4 and 5 stored, the start offers 2 new missions.
        // Yes raises maxMission to 5, mission 4 plays the downloaded copy and mission 5 stays
        // locked.
        Player(open: 4);
        Storage(4, 5);
        Host.Start();
        Assert.Equal("Do you want update 2 new missions !", Text("Notification/txtMessenge"));
        Click("Yes");
        Host.Wait(0.1f);
        Assert.Equal("Update completed !!", Text("Notification/txtMessenge"));
        Assert.Equal(5, Mine.maxMission);
        Click("NotifyOK");
        Play(4);
        Assert.Equal("Downloaded", LoadMission.Instance.GetMission(4).nameMission);
        Assert.Equal("1", Text("ItemHostage/Hostage"));
        Leave();
        Click("Play");
        Assert.NotNull(Host.Find<Image>("Mission5/lock"));
    }

    [Fact]
    public void A_failed_download_says_so_and_No_changes_nothing()
    {
        // Level 5 is missing, so the update fails and maxMission stays 4. The next start offers 1
        // new mission, and No changes nothing and closes the notification.
        Storage(4);
        Host.Start();
        Click("Yes");
        Host.Wait(0.1f);
        Assert.Equal("Update fail !!", Text("Notification/txtMessenge"));
        Assert.Equal(4, Mine.maxMission);
        Host.Start();
        Assert.Equal("Do you want update 1 new missions !", Text("Notification/txtMessenge"));
        Click("No");
        Host.Wait(0.1f);
        Assert.Equal(4, Mine.maxMission);
        Assert.DoesNotContain("Notification", Screen);
    }

    [Fact]
    public void Effects_scatter_fade_and_go()
    {
        Host.Start();
        Play(1);
        // The arrow that sticks in the Wood spawns an Effect. Its pieces move and fade within 0.5
        // s, and the Effect is destroyed within 1.3 s of the shot.
        Fire(-2.5f, 2.2f, 0, 3);
        Host.Wait(0.2f);
        var effect = UnityEngine.Object.FindObjectOfType<Effect>();
        var piece = effect.effs[0];
        var start = piece.transform.position;
        Host.Wait(0.5f);
        Assert.NotEqual(start, piece.transform.position);
        Assert.True(piece.GetComponent<SpriteRenderer>().color.a < 1);
        Host.Wait(0.6f);
        Assert.True(effect == null);
    }

    [Fact]
    public void Player_data_is_kept_between_starts()
    {
        // Winning by rescue alone, then starting again, reads back from the data folder 10 coins,
        // 5 energy, 1 star, mission 2 open and only bow 0.
        Host.Start();
        Play(1);
        Host.Swipe(from, rescue);
        Host.Wait(2);
        Host.Start();
        Assert.Equal("10", Text("Home/Coin"));
        Assert.Equal("5", Text("Home/Energy"));
        Assert.Equal(1, Mine.GetMission(1).numberStar);
        Assert.Equal(0, Mine.GetMission(2).numberStar);
        Assert.Equal(new[] { 0 }, Mine.bows);
    }

    [Fact]
    public void EnCode_decrypts_what_it_encrypts_with_the_same_key()
    {
        // The encrypted text differs from the plain text, and decrypting it with the same key
        // gives the plain text back.
        string secret = EnCode.Encrypt("mission 7: 3 stars", "key");
        Assert.NotEqual("mission 7: 3 stars", secret);
        Assert.Equal("mission 7: 3 stars", EnCode.Decrypt(secret, "key"));
    }

    [Fact]
    public void CustomDateTime_gives_back_the_date_it_keeps()
    {
        // GetTime returns the kept value. The five-number constructor takes minutes and seconds
        // with hour 0. A day past the month's end throws ArgumentOutOfRangeException from GetTime.
        var when = new DateTime(2026, 4, 30, 13, 5, 9);
        Assert.Equal(when, new CustomDateTime(when).GetTime());
        Assert.Equal(new DateTime(2026, 4, 30, 0, 5, 9), new CustomDateTime(2026, 4, 30, 5, 9).GetTime());
        Assert.Throws<ArgumentOutOfRangeException>(() => new CustomDateTime(2026, 4, 31, 0, 0).GetTime());
    }
}
