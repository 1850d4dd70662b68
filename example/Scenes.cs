/*
 * Builds the two scenes. Host registers Play under that name and builds Loading first. Loading
 * makes the camera, a canvas with a fully transparent logo, and the Loadding object that receives
 * the logo. Play makes the sound objects, then the world (an inactive mission root, the inactive
 * player, boundary boxes and the environment), then every UI screen under one Canvas. The manager
 * objects come last, and their setters take references to everything built before them, so the
 * steps depend on this order.
 */
using System.Collections.Generic;
using System.Linq;
using Stores;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The loading scene and the Play scene, wired as the scene files would be, with the inspector's
/// listeners.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name becomes a child AudioSource whose clip has that name and a length of 0.5. The list
    /// handed to SoundManager keeps this order.
    /// </summary>
    static readonly string[] soundNames = { "Click", "ChamNguoi", "ChamGo", "ChamSao", "ChamDa", "ChamChim", "NguoiChet", "LoadArrow", "TenBay", "Win", "PlusCoin", "RotNuoc" };

    static void Camera()
    {
        var cam = Obj("Main Camera", tag: "MainCamera");
        cam.transform.position = new Vector3(0, 0, -10);
        // The camera is placed at z -10, facing the z 0 plane. Orthographic size 8 shows 8 world
        // units above and below the centre.
        cam.Add<Camera>(c => c.orthographicSize = 8);
        cam.Add<Cam>();
    }

    public static void Loading()
    {
        Camera();
        var canvas = Obj("Canvas");
        var logo = Picture("Logo", canvas.transform);
        logo.color = new Color(1, 1, 1, 0);
        Obj("Loadding").Add<Loadding>(l => l.logo = logo);
    }

    public static void Play()
    {
        Camera();
        var sounds = Obj("SoundManager");
        var bg = Obj("bg", sounds.transform).Add<AudioSource>(a => a.clip = new AudioClip { name = "bg", length = 60 });
        var list = soundNames.Select(n => Obj(n, sounds.transform).Add<AudioSource>(a => a.clip = new AudioClip { name = n, length = 0.5f })).ToList();
        sounds.Add<SoundManager>(s => { s.sounds = list; s.bg = bg; });

        // The world.
        var inforMission = Obj("inforMission", active: false).transform;
        var player = Player(inforMission);
        // There are walls at x -6 and x 6, each 60 tall, a floor at y -10 and a top at y 30, each
        // 14 wide. All are triggers by Box's default.
        foreach (var (x, y, w, h) in new[] { (-6f, 0f, 1f, 60f), (6f, 0f, 1f, 60f), (0f, -10f, 14f, 1f), (0f, 30f, 14f, 1f) })
            Obj("BoxDestroyArrow", x: x, y: y).Box(w, h);
        var enviroment = Obj("enviroment");
        enviroment.Add<EnvirometHome>();

        // The screens.
        var canvas = Obj("Canvas").transform;
        var home = Obj("Home", canvas);
        var coin = Label("Coin", home.transform);
        var energy = Label("Energy", home.transform);
        var clouds = Obj("clouds", home.transform);
        // Each type gets one cloud, and each cloud gets three sprites, cloud0 to cloud2.
        foreach (CloudFly.Type type in new[] { CloudFly.Type.normal, CloudFly.Type.fly, CloudFly.Type.opacity })
        {
            var cloud = Obj("cloud" + type, clouds.transform);
            cloud.Look();
            cloud.Add<CloudFly>(c => { c.type = type; c.sprClouds = Arts("cloud", 3); });
        }
        var guide = Obj("Guide", canvas, active: false);
        Label("txtGuide", guide.transform, "Drag back to aim and draw the bow, let go to shoot.");
        // GuideClose only hides the guide panel, with no manager involved.
        Btn("GuideClose", guide.transform, () => guide.SetActive(false));

        var mainButton = Obj("MainButton", canvas);
        var buttons = new Dictionary<MainButton.Type, Button>();
        // The buttons are named Play, Shop and Setting after their types. Home's btnOption gets
        // the Setting button.
        foreach (MainButton.Type type in new[] { MainButton.Type.Play, MainButton.Type.Shop, MainButton.Type.Setting })
        {
            buttons[type] = Btn(type.ToString(), mainButton.transform);
            buttons[type].gameObject.Add<MainButton>(m => m.type = type);
        }
        home.Add<Home>(h =>
        {
            h.btnPlay = buttons[MainButton.Type.Play]; h.btnShop = buttons[MainButton.Type.Shop]; h.btnOption = buttons[MainButton.Type.Setting];
            h.btnCoin = Btn("btnCoin", home.transform); h.btnEnergy = Btn("btnEnergy", home.transform);
        });

        // Each screen builder below adds its panel to the canvas as inactive and returns what the
        // managers need.
        var mission = Mission(canvas);
        var setting = Setting("Setting", canvas, false);
        var shop = Shop(canvas);
        var notification = Notification(canvas);
        var uiGamePlay = UIGamePlay(canvas);
        var popupGameOver = GameOver(canvas);

        Obj("UserManager").Add<UserManager>();
        Obj("LoadMission").Add<LoadMission>();
        Obj("FireBaseManager").Add<FireBaseManager>();
        Obj("AdmodManager").Add<AdmodManager>();
        // GamePlayManager reaches the mission root, the player and the game-over popup through
        // these fields.
        Obj("GamePlayManager").Add<GamePlayManager>(g => { g.inforMission = inforMission; g.player = player; g.popupGameOver = popupGameOver; });
        // UIManager comes last, so its setter can take every screen built above. Its popups are
        // MainButton and Mission, the two names that MissionBack passes to HidePopup and
        // ShowPopup.
        Obj("UIManager").Add<UIManager>(u =>
        {
            u.home = home; u.enviroment = enviroment; u.popups = new List<GameObject> { mainButton, mission };
            u.notification = notification; u.uiGamePlay = uiGamePlay; u.guide = guide; u.shop = shop; u.setting = setting;
            u.txtCoin = coin; u.txtEnergy = energy;
        });
    }

    static MCController Player(Transform inforMission)
    {
        // The player starts inactive at y -2.5 until StartMission activates it.
        var go = Obj("Player", x: 0, y: -2.5f, active: false);
        var hand = Obj("hand", go.transform);
        // archery, hand0, hand1 and showDirection are all children of hand. The controller gets 24
        // bow sprites, bow0 to bow23, and 5 aim sprites, aim0 to aim4.
        var archery = Obj("archery", hand.transform).Look("bow");
        var hand0 = Obj("hand0", hand.transform);
        var hand1 = Obj("hand1", hand.transform);
        var show = Obj("showDirection", hand.transform);
        show.Look("aim");
        var line = Obj("line", go.transform).Add<LineRenderer>();
        return go.Add<MCController>(m =>
        {
            m.archery = archery; m.spritesArchery = Arts("bow", 24); m.hand = hand; m.hand0 = hand0; m.hand1 = hand1;
            m.showDirection = show; m.arrowDirection = Arts("aim", 5); m.inforMission = inforMission; m.line = line;
        });
    }

    static GameObject Mission(Transform canvas)
    {
        var go = Obj("Mission", canvas, active: false);
        var scroll = Obj("ScrollView", go.transform);
        var content = Obj("content", scroll.transform);
        // Two 960-wide columns with 40 spacing fill the 2000-wide content exactly: 960 + 40 + 960
        // = 2000.
        content.Add<HorizontalLayoutGroup>(h => h.spacing = 40);
        content.Add<RectTransform>(r => r.sizeDelta = new Vector2(2000, 1200));
        var cols = new List<Transform>();
        for (int i = 0; i < 2; i++)
        {
            var col = Obj("col" + i, content.transform);
            col.Add<RectTransform>(r => r.sizeDelta = new Vector2(960, 1200));
            cols.Add(col.transform);
        }
        var scrollView = scroll.Add<ScrollViewMission>(s => { s.content = content.transform; s.col = cols; });

        // The inactive item is the template given to LoadMissionUI as clickChalenge. Its three
        // stars start with the starBlack sprite, and ClickChalenge holds both star sprites.
        var item = Obj("Mission", go.transform, active: false);
        var btn = item.Add<Image>().gameObject.Add<Button>();
        var text = Label("txtMission", item.transform);
        var star = new Image[3];
        for (int i = 0; i < 3; i++) star[i] = Picture("star" + i, item.transform, "starBlack");
        var lockMission = Picture("lock", item.transform).gameObject;
        var template = item.Add<ClickChalenge>(c =>
        {
            c.btnClick = btn; c.starYellow = Art("starYellow"); c.starBlack = Art("starBlack");
            c.star0 = star[0]; c.star1 = star[1]; c.star2 = star[2]; c.txtMission = text; c.lockMission = lockMission;
        });

        var detail = Obj("Detail", go.transform, active: false);
        // The Detail panel starts inactive, with its own two texts and its play and back buttons.
        var detailChalenge = detail.Add<DetailChalenge>(d =>
        {
            d.txtMission = Label("txtMission", detail.transform); d.txtChalenge = Label("txtChalenge", detail.transform);
            d.btnPlay = Btn("DetailPlay", detail.transform); d.btnBack = Btn("DetailBack", detail.transform);
        });
        // A single tap on MissionBack hides the Mission popup, shows MainButton again and calls
        // UIManager.Show(true).
        Btn("MissionBack", go.transform, () =>
        {
            UIManager.Instance.HidePopup("Mission");
            UIManager.Instance.ShowPopup("MainButton");
            UIManager.Instance.Show(true);
        });
        go.Add<LoadMissionUI>(l => { l.scrollView = scrollView; l.clickChalenge = template; l.detailChalenge = detailChalenge; });
        return go;
    }

    /// <summary>
    /// This is built twice. The home Setting closes through GoHome, and SettingGamePlay, with
    /// inGame true, closes through CancleSettingGamePlay.
    /// </summary>
    static Setting Setting(string name, Transform parent, bool inGame)
    {
        var go = Obj(name, parent, active: false);
        var setting = go.Add<Setting>();
        setting.btnMusic = Btn("Music", go.transform);
        Picture("muteMusic", setting.btnMusic.transform);
        setting.btnSound = Btn("Sound", go.transform);
        Picture("muteSound", setting.btnSound.transform);
        setting.sliderMusic = Obj("SliderMusic", go.transform).Add<Slider>();
        setting.silderSound = Obj("SliderSound", go.transform).Add<Slider>();
        // The sliders are wired to Setting's handlers here, as the inspector's listeners would be,
        // after both slider fields are set.
        setting.sliderMusic.onValueChanged.AddListener(setting.OnValueChangeMusic);
        setting.silderSound.onValueChanged.AddListener(setting.OnValueChangeSound);
        if (inGame) Btn("SettingGameClose", go.transform, setting.CancleSettingGamePlay);
        else Btn("SettingClose", go.transform, setting.GoHome);
        return setting;
    }

    static Shop Shop(Transform canvas)
    {
        var go = Obj("Shop", canvas, active: false);
        // There are eight buttons, Bow0 to Bow7, each with a txtBow label as its child. The two
        // arrays keep the same order.
        var bows = Enumerable.Range(0, 8).Select(i => Btn("Bow" + i, go.transform)).ToArray();
        return go.Add<Shop>(s =>
        {
            s.btnBows = bows;
            s.txtBows = bows.Select(b => Label("txtBow", b.transform)).ToArray();
            s.btnBack = Btn("ShopBack", go.transform);
        });
    }

    static Notification Notification(Transform canvas)
    {
        var go = Obj("Notification", canvas, active: false);
        return go.Add<Notification>(n =>
        {
            n.txtMessenge = Label("txtMessenge", go.transform);
            n.btnBack = Btn("NotifyOK", go.transform); n.btnYes = Btn("Yes", go.transform); n.btnNo = Btn("No", go.transform);
        });
    }

    static UIGamePlay UIGamePlay(Transform canvas)
    {
        var go = Obj("UIGamePlay", canvas, active: false);
        // Each type gets one counter, named Item plus the type, holding a label named after the
        // type; for example, ItemArrow holds Arrow.
        var types = new[] { Bonus.Type.Arrow, Bonus.Type.Hostage, Bonus.Type.Bird0, Bonus.Type.BirdFly0, Bonus.Type.Duck, Bonus.Type.Star, Bonus.Type.Fish0 };
        var items = types.Select(t =>
        {
            var item = Obj("Item" + t, go.transform);
            return item.Add<ItemUIGameplay>(i => { i.type = t; i.txtNumber = Label(t.ToString(), item.transform); });
        }).ToList();
        // PopupPause and SettingGamePlay are siblings of UIGamePlay under the canvas, not its
        // children. The pause popup holds that in-game Setting.
        var pause = Obj("PopupPause", canvas, active: false);
        var setting = Setting("SettingGamePlay", canvas, true);
        var popupPause = pause.Add<PopupPause>(p =>
        {
            p.btnResume = Btn("Resume", pause.transform); p.btnSetting = Btn("SettingGame", pause.transform);
            p.btnHome = Btn("HomeGame", pause.transform); p.setting = setting;
        });
        return go.Add<UIGamePlay>(u => { u.items = items; u.txtCoin = Label("txtCoinGame", go.transform); u.btnPause = Btn("Pause", go.transform); u.popuPause = popupPause; });
    }

    static PopupGameOver GameOver(Transform canvas)
    {
        var go = Obj("PopupGameOver", canvas, active: false);
        var stars = Obj("stars", go.transform);
        // Three yellow stars go under stars. Host.Screen counts the active children of an object
        // named stars.
        for (int i = 0; i < 3; i++) Picture("star" + i, stars.transform, "starYellow");
        return go.Add<PopupGameOver>(p =>
        {
            p.stars = stars.transform; p.txtLevel = Label("txtLevel", go.transform); p.txtCoin = Label("txtCoin", go.transform);
            p.btnHome = Btn("Home", go.transform); p.btnReplayNext = Btn("ReplayNext", go.transform);
            // txtCoinX2 sits on the X2Coin button, and both imgReplay and imgNext sit on the
            // ReplayNext button.
            p.btnX2Coin = Btn("X2Coin", go.transform); p.txtCoinX2 = Label("txtCoinX2", p.btnX2Coin.transform);
            p.imgReplay = Picture("imgReplay", p.btnReplayNext.transform).gameObject; p.imgNext = Picture("imgNext", p.btnReplayNext.transform).gameObject;
        });
    }
}
