// The host's scenes, built in code in the build order of the game: every field that a scene's code reads is wired,
// art and sound are named placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Scenes are added in build order, so Splash becomes index 0, which the host loads first, and
/// LerpTest is last. Each entry pairs a scene name with the builder that runs when that scene
/// loads.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        FrameRunner.AddScene("Splash", Splash);
        FrameRunner.AddScene("Home", Home);
        FrameRunner.AddScene("SelectWorld", SelectWorld);
        // SelectLevel and Setting reuse the builders that also fill the dialogs. SelectLevel,
        // Setting and Shop pass a null parent to Dialogs, so their DialogController sits at the
        // root.
        FrameRunner.AddScene("SelectLevel", () => { SelectLevel(Go("SelectLevelUI").transform); Monitoring(); Dialogs(null); });
        FrameRunner.AddScene("Main", MainScene);
        FrameRunner.AddScene("Setting", () => { Setting(Go("SettingUI").transform); Dialogs(null); });
        // The Shop scene gets a live ShopDialog at the root, apart from the ShopDialog prefab that
        // Dialogs builds for its controller.
        FrameRunner.AddScene("Shop", () => { Dialog<ShopDialog>("ShopDialog", DialogType.Shop, null); Dialogs(null); });
        FrameRunner.AddScene("SelectLanguage", () => Add<SelectLanguageController>("SelectLanguageController", null));
        FrameRunner.AddScene("DialogTest", () => { Add<DialogTestController>("DialogTestController", null).gameObject.AddComponent<SpriteRenderer>(); Dialogs(null); });
        // The Button is a child object of the controller and is assigned to its btn field.
        FrameRunner.AddScene("AnchorTest", () => { var a = Add<AnchorTestController>("AnchorTestController", null); a.btn = Add<Button>("Button", a.transform); });
        FrameRunner.AddScene("AnimationTest", () => Animated<AnimationTestController>());
        FrameRunner.AddScene("cat2vTest", () => Animated<cat2vTestController>());
        FrameRunner.AddScene("LerpTest", LerpTest);
        // Registers one more copy of the hint effect prefab under the Resources path
        // etc/HintGetEffectPrefab, separate from the copies that Home and each pause dialog hold.
        Resources.Register("etc/HintGetEffectPrefab", HintEffectPrefab());
    }

    /// <summary>
    /// Creates a named object. SetParent with false keeps its local transform values, and a null
    /// parent leaves it a root. Passing active as false builds it inactive, which the scenes use
    /// for parts shown later.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();
    static Text Label(string name, Transform parent, bool active = true) => Add<Text>(name, parent, active);
    static Image Img(string name, Transform parent, bool active = true) => Add<Image>(name, parent, active);
    /// <summary>
    /// Names carry an index from 0, so Imgs("Star", t, 3) gives Star0, Star1 and Star2 under t.
    /// </summary>
    static Image[] Imgs(string name, Transform parent, int count, bool active = true) => Enumerable.Range(0, count).Select(i => Img(name + i, parent, active)).ToArray();
    /// <summary>
    /// Sprites get the same indexed names, as Sprites("title", 2) gives title0 and title1, and the
    /// count fixes each array's length.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip(n)).ToArray();
    /// <summary>
    /// Marks the component's object as a prefab with the frame runner and hands back the same
    /// component, so a builder can wrap an assignment or array entry in it.
    /// </summary>
    static T Prefab<T>(T component) where T : Component { FrameRunner.Prefab(component.gameObject); return component; }

    /// <summary>The one object kept across scenes, made by the first scene that finds none.</summary>
    static void Persistent()
    {
        // Only the first scene that runs this builds the object; later scenes reuse the one that
        // DonotDestroyOnLoad.instance points at, with the clips wired here.
        if (DonotDestroyOnLoad.instance != null) return;
        GameObject go = Go("DonotDestroyOnLoad");
        go.AddComponent<DonotDestroyOnLoad>();
        Sound sound = go.AddComponent<Sound>();
        sound.audioSource = Add<AudioSource>("SoundSource", go.transform);
        sound.buttonClips = Clips("button");
        // There is one clip per name of Sound.Others, in the enum's declared order, each clip
        // named after its member.
        sound.otherClips = Clips(Enum.GetNames(typeof(Sound.Others)));
        sound.catSounds = Clips("cat0", "cat1", "cat2");
        sound.mouseSounds = Clips("mouse0", "mouse1");
        Music music = go.AddComponent<Music>();
        music.audioSource = Add<AudioSource>("MusicSource", go.transform);
        // Likewise there is one music clip per Music.Type name, in declared order.
        music.musicClips = Clips(Enum.GetNames(typeof(Music.Type)));
        // The builder sets no fields on these components.
        go.AddComponent<Vibration>();
        go.AddComponent<AdmobController>();
        go.AddComponent<ArchivementController>();
        go.AddComponent<MigrationController>();
    }

    static void Splash()
    {
        Persistent();
        var splash = Add<SplashController>("SplashController", null);
        splash.videoPlayer = Add<VideoPlayer>("SplashVideo", splash.transform);
    }

    static ToggleButton Toggle(string name, Transform parent)
    {
        // The Image comes first, and the ToggleButton on the same object gets sprites named after
        // the toggle, as SoundToggleOn and SoundToggleOff.
        var toggle = Img(name, parent).gameObject.AddComponent<ToggleButton>();
        toggle.onSprite = new Sprite(name + "On");
        toggle.offSprite = new Sprite(name + "Off");
        return toggle;
    }

    static GameObject HintEffectPrefab()
    {
        // Each call builds a new root object with its own icon and text children and marks it as a
        // prefab, so each caller keeps a separate copy.
        var effect = Img("HintGetEffectPrefab", null).gameObject;
        effect.AddComponent<HintGetEffectController>();
        Img("HintPlusIconYellow", effect.transform);
        Label("HintPlusText", effect.transform);
        FrameRunner.Prefab(effect);
        return effect;
    }

    static void Home()
    {
        Persistent();
        Transform ui = Go("MainUI").transform;
        Img("Background", ui).tag = "mainUiBackground";
        var home = Add<HomeController>("HomeController", ui);
        home.tgSound = Toggle("SoundToggle", ui);
        home.tgMusic = Toggle("MusicToggle", ui);
        home.tgVibration = Toggle("VibrationToggle", ui);
        home.hellModeImage = new Sprite("hellBackground");
        home.heavenModeImage = new Sprite("heavenBackground");
        // There are two sprites each, named with 0 and 1, as modeButton0 and modeButton1.
        home.modeButtonImage = Sprites("modeButton", 2);
        home.startButtonImage = Sprites("startButton", 2);
        home.TitleImage = Sprites("title", 2);
        home.ModeChange = Img("ModeChange", ui).gameObject;
        home.StartButton = Img("StartButton", ui).gameObject;
        home.mainTitle = Img("Title", ui).gameObject;
        home.hintCount = Label("HintCount", ui);
        home.presentBadge = Img("PresentBadge", ui).gameObject;
        home.HintGetEffectPrefab = HintEffectPrefab();
        home.HellModeText = Label("HellModeText", ui).gameObject;
        home.DebugText = Label("DebugText", ui).gameObject;
        // DecompressInfo starts inactive, while the other Home labels start active.
        home.DecompressInfo = Label("DecompressInfo", ui, false).gameObject;
        Dialogs(ui);
    }

    static void SelectWorld()
    {
        Persistent();
        var world = Add<WorldController>("WorldController", null);
        // Index 0 is world 1 and index 1 is world 2 in both label arrays, and the Lock0 and Lock1
        // images follow the same order.
        world.currentLevels = new[] { Label("World1Level", world.transform), Label("World2Level", world.transform) };
        world.numStarUnlocks = new[] { Label("World1Unlock", world.transform), Label("World2Unlock", world.transform) };
        world.totalStarText = Label("TotalStar", world.transform);
        world.lockItems = Imgs("Lock", world.transform, 2);
        Dialogs(null);
    }

    static SelectLevelController SelectLevel(Transform parent)
    {
        var select = Add<SelectLevelController>("SelectLevelController", parent);
        // ScrollRect and SnapScrollRect share the ScrollView object. The snap component's scroll
        // field points at that ScrollRect, whose content also becomes the controller's
        // scrollViewContent.
        GameObject view = Go("ScrollView", select.transform);
        var scroll = view.AddComponent<ScrollRect>();
        select.scrollRect = view.AddComponent<SnapScrollRect>();
        select.scrollRect.scroll = scroll;
        select.scrollViewContent = scroll.content = (RectTransform)Go("Content", view.transform).transform;
        // LevelRegion is a child of Content, so it moves with the scrolled content.
        select.levelRegion = (RectTransform)Go("LevelRegion", scroll.content).transform;
        select.titleText = Label("Title", select.transform);
        select.pageIndexText = Label("PageIndex", select.transform);
        select.nowLoading = Label("NowLoading", select.transform, false).gameObject;

        // The level button template is built as a root object with a LevelButton and a CButton
        // side by side. Its children are the label, three stars, two backgrounds, two cat images
        // and a current level marker.
        var button = Img("LevelButton", null).gameObject.AddComponent<LevelButton>();
        var cbutton = button.gameObject.AddComponent<CButton>();
        cbutton.text = Label("LevelText", button.transform);
        cbutton.activeSprite = new Sprite("levelActive");
        cbutton.inactiveSprite = new Sprite("levelLocked");
        // LevelButton.levelText and CButton.text refer to the same LevelText object.
        button.levelText = cbutton.text.gameObject;
        // The stars, LockedBg, Cat2 and CurrentLevel start inactive.
        button.stars = Imgs("Star", button.transform, 3, false);
        button.bg = Img("Bg", button.transform).gameObject;
        button.bg2 = Img("LockedBg", button.transform, false).gameObject;
        button.cat1 = Img("Cat1", button.transform).gameObject;
        button.cat2 = Img("Cat2", button.transform, false).gameObject;
        button.currentLevel = Img("CurrentLevel", button.transform, false).gameObject;
        select.levelBtnPrefab = Prefab(button);
        return select;
    }

    /// <summary>
    /// The Text and the MonitoringController sit on the same root object.
    /// </summary>
    static void Monitoring() => Add<Text>("MonitoringController", null).gameObject.AddComponent<MonitoringController>();

    static SettingController Setting(Transform parent)
    {
        var setting = Add<SettingController>("SettingController", parent);
        setting.tgSound = Toggle("SoundToggle", setting.transform);
        setting.tgMusic = Toggle("MusicToggle", setting.transform);
        setting.tgVibration = Toggle("VibrationToggle", setting.transform);
        setting.hellModeImage = new Sprite("hellBackground");
        setting.heavenModeImage = new Sprite("heavenBackground");
        setting.hintCount = Label("HintCount", setting.transform);
        setting.HellModeText = Label("HellModeText", setting.transform).gameObject;
        return setting;
    }

    static T Dialog<T>(string name, DialogType type, Transform parent) where T : Dialog
    {
        // Every dialog gets a Title label child and its DialogType before the caller adds its own
        // fields.
        var dialog = Add<T>(name, parent);
        dialog.title = Label("Title", dialog.transform);
        dialog.dialogType = type;
        return dialog;
    }

    /// <summary>A DialogController holding a prefab of each dialog type, in DialogType's order.</summary>
    static void Dialogs(Transform parent)
    {
        // Each dialog is built as a root object with a null parent; only the DialogController
        // takes the given parent.
        var pause = Dialog<PauseForRewardDialog>("PauseForRewardDialog", DialogType.PauseForReward, null);
        pause.stars = Imgs("Star", pause.transform, 3);
        pause.StageText = Label("Stage", pause.transform);
        pause.MoveText = Label("Move", pause.transform);
        pause.MoveBestText = Label("MoveBest", pause.transform);
        pause.HintCount = Label("HintCount", pause.transform);
        pause.RewardRemainTime = Label("RewardRemainTime", pause.transform);
        pause.RewardRemainTimeBg = Img("RewardRemainTimeBg", pause.transform).gameObject;
        pause.HintGetEffectPrefab = HintEffectPrefab();
        pause.RewardAd = Img("RewardAd", pause.transform).gameObject;
        pause.RewardAd_disabled = Img("RewardAdDisabled", pause.transform, false).gameObject;

        var levels = Dialog<SelectLevelsDialog>("SelectLevelsDialog", DialogType.SelectLevels, null);
        // The levels dialog holds a complete SelectLevelController, the language dialog a
        // SelectLanguageController and the settings dialog a SettingController, built by the same
        // methods as their scenes.
        SelectLevel(levels.transform);
        var language = Dialog<SelectLanguageDialog>("SelectLanguageDialog", DialogType.SelectLanguage, null);
        Add<SelectLanguageController>("SelectLanguageController", language.transform);
        // Settings uses the base Dialog type with no subclass.
        var settings = Dialog<Dialog>("SettingsDialog", DialogType.Settings, null);
        Setting(settings.transform);

        var end = Dialog<EndLevelDialog>("EndLevelDialog", DialogType.EndGame, null);
        end.moveText = Label("Move", end.transform);
        end.bestMoveText = Label("BestMove", end.transform);
        end.stars = Imgs("Star", end.transform, 3);
        // Each end dialog star gets an Animator besides its Image.
        foreach (Image star in end.stars) star.gameObject.AddComponent<Animator>();
        end.RewardAd = Img("RewardAd", end.transform).gameObject;
        end.RewardAdsBtn_disabled = Img("RewardAdDisabled", end.transform, false).gameObject;
        end.NextBtn = Img("NextButton", end.transform, false).gameObject;
        end.SelectLevel = Img("SelectLevelButton", end.transform, false).gameObject;
        end.RetryBtn = Img("RetryButton", end.transform, false).gameObject;
        end.ClearEffect = Img("ClearEffect", end.transform, false).gameObject;
        // hideForEnding groups the move label, the best move label and the disabled reward ad
        // button.
        end.hideForEnding = new[] { end.moveText.gameObject, end.bestMoveText.gameObject, end.RewardAdsBtn_disabled };
        end.ModeClearText = Label("ModeClearText", end.transform, false).gameObject;
        end.HomeBtn = Img("HomeButton", end.transform, false).gameObject;

        var controller = Add<DialogController>("DialogController", parent);
        // The array order is GetHint, PauseForReward, SelectLevels, Shop, SelectLanguage,
        // Settings, EndGame, then the QuitGameDialog under DialogType.InGamePause. Each Dialogs
        // call builds a new set, so every scene that calls it has its own.
        controller.baseDialogs = new Dialog[] {
            Prefab(Dialog<GetHintDialog>("GetHintDialog", DialogType.GetHint, null)), Prefab(pause), Prefab(levels),
            Prefab(Dialog<ShopDialog>("ShopDialog", DialogType.Shop, null)), Prefab(language), Prefab(settings), Prefab(end),
            Prefab(Dialog<QuitGameDialog>("QuitGameDialog", DialogType.InGamePause, null)) };
    }

    static Bar BarPrefab(string name)
    {
        // Each bar prefab is an Image with a Bar. Its sprite arrays hold one mouse sprite, three
        // cat2H, two cat2V, three cat3H and two cat3V, all named from 0.
        var bar = Img(name, null).gameObject.AddComponent<Bar>();
        bar.bar2HPlayerSprite = Sprites("mouse", 1);
        bar.bar2HSprite = Sprites("cat2H", 3);
        bar.bar2VSprite = Sprites("cat2V", 2);
        bar.bar3HSprite = Sprites("cat3H", 3);
        bar.bar3VSprite = Sprites("cat3V", 2);
        return Prefab(bar);
    }

    static void MainScene()
    {
        Persistent();
        Transform ui = Go("MainUI").transform;
        var background = Add<BackgroundChanger>("Background", ui);
        background.image = background.gameObject.AddComponent<Image>();
        background.sprites = Sprites("background", 3);
        // Three background sprites pair with the three level indexes 1, 2 and 3, position by
        // position.
        background.levelIndexes = new[] { 1, 2, 3 };

        var main = Add<MainController>("MainController", ui);
        main.HintArrow = Img("HintArrow", ui, false).gameObject;
        main.pushCount = Label("PushCount", ui);
        main.minClearCount = Label("MinClearCount", ui);
        main.hintCount = Label("HintCount", ui);

        var region = Add<BarRegion>("BarRegion", ui);
        // The region carries the tag barRegion, and its RectTransform is then given a 600 by 600
        // size.
        region.tag = "barRegion";
        ((RectTransform)region.transform).sizeDelta = new Vector2(600, 600);
        // Both prefabs use the same builder and sprites and differ only in their object names, Bar
        // and RedBar2.
        region.barPrefab = BarPrefab("Bar");
        region.redBarPrefab = BarPrefab("RedBar2");
        region.moveText = Label("Move", ui);
        region.titleText = Label("Stage", ui);
        region.boardBackground = Img("Board", ui);
        region.exitGate = Img("ExitGate", ui);
        region.OutAni = Img("OutAni", ui, false);
        region.exitGateSprites = Sprites("exitGate", 3);
        region.boardSprites = Sprites("board", 3);
        region.dimLayer = Img("DimLayer", ui, false).gameObject;

        // InGamePause and GetHint get no fields, and Dialogs follows with the MainUI object as the
        // controller's parent.
        Add<InGamePause>("InGamePause", ui);
        Add<GetHint>("GetHint", ui);
        Dialogs(ui);
    }

    static void Animated<T>() where T : MonoBehaviour
    {
        // The Animator object is named after the controller type, as AnimationTestController, and
        // starts with the anim1 controller.
        var test = Add<Animator>(typeof(T).Name, null);
        test.runtimeAnimatorController = new RuntimeAnimatorController("anim1");
        // With dynamic, the anim2 and anim3 assignments are bound at run time, so both controller
        // types need these members or the binder throws when the scene loads.
        dynamic controller = test.gameObject.AddComponent<T>();
        controller.anim2 = new RuntimeAnimatorController("anim2");
        controller.anim3 = new RuntimeAnimatorController("anim3");
    }

    static void LerpTest()
    {
        // The markers are root objects, and only the end marker is moved, to (5, 0).
        var lerp = Add<LerpTest>("LerpTest", null);
        lerp.startMarker = Go("StartMarker").transform;
        lerp.endMarker = Go("EndMarker").transform;
        lerp.endMarker.position = new Vector3(5, 0);
    }
}
