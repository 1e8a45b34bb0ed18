// The host's part of the engine: on each scene load it builds that scene's objects and their
// serialized values, as a Unity scene would hold them. Assets come from Resources or are blank
// placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.Controllers;
using Utils.Objects;
using Utils.Triggers;
using ZalroVel.Controllers;
using ZalroVel.Data;
using ZalroVel.Managers;
using ZalroVel.Objects;
using ZalroVel.Triggers;
using Object = UnityEngine.Object;

/// <summary>
/// Each builder makes its scene's objects under one root and returns it. Components get their
/// private serialized fields through Add and Set, and objects used only as templates go through
/// EngineLoop.Asset.
/// </summary>
public static class Scenes
{
    /// <summary>Builds every scene the engine loads from now on.</summary>
    public static void Register()
    {
        // Each call adds one more handler, so calling Register twice would build every loaded
        // scene twice.
        SceneManager.sceneLoaded += scene =>
        {
            // A scene name with no builder throws inside the handler, before any root or audio
            // trigger is made.
            var root = scene.name switch
            {
                "IntroScene" => Intro(),
                "MainMenuScene" => MainMenu(),
                "GameScene" => Game(),
                "HighscoresScene" => Highscores(),
                "CreditsScene" => Credits(),
                "SettingsScene" => Settings(),
                "PlaylistScene" => Playlist(),
                _ => throw new ArgumentException("No such scene: " + scene.name),
            };
            // Every scene root gets this trigger, added after the builder's own components.
            root.AddComponent<LoadAudioSettingsTriggerScript>();
        };
    }

    private static GameObject Intro()
    {
        // The dialog object outlives scene loads, so a later visit to IntroScene finds the old
        // controller. Without this check, a second controller would build its own buttons for the
        // same queued dialog.
        if (Object.FindObjectsOfType<DialogUIControllerScript>().Length == 0)
            DialogUI();

        var intro = Make("Intro");
        // 88200 samples at 44100 per second make a jingle of two seconds.
        var manager = Add<IntroManagerScript>(intro, ("zalroVelAudioClip", new AudioClip { name = "Intro jingle", samples = 88200, frequency = 44100 }));
        // The intro's animation: its sound once after a tenth of a second, the main menu after five.
        var sound = Add<ClockControllerScript>(intro, ("time", 0.1f));
        // onTick is set after Add rather than passed to it because the listener stops this very
        // clock, so it needs the component that Add returns.
        Set(sound, "onTick", Event(() => { manager.PlaySoundEffect(); sound.IsRunning = false; }));
        Add<ClockControllerScript>(intro, ("time", 5f), ("onTick", Event(manager.ShowMainMenu)));

        var title = Make("Title", intro);
        title.AddComponent<Text>().text = "Bit puzzle";
        Add<TranslatorTriggerScript>(title, ("translation", Translation("Bit puzzle")));
        var twister = Add<TextTwisterControllerScript>(title, ("textTwistMode", ETextTwistMode.Randomize));
        // The twister's Tick runs from a quarter-second clock on the same title object.
        Add<ClockControllerScript>(title, ("time", 0.25f), ("onTick", Event(twister.Tick)));

        return intro;
    }

    /// <summary>The dialog UI lasts across scenes.</summary>
    private static void DialogUI()
    {
        var dialog = Make("Dialog");
        Object.DontDestroyOnLoad(dialog);

        // The button is a template kept as dialogButtonAsset; the dialog controller instantiates
        // one copy of it per answer.
        var button = EngineLoop.Asset(Make("DialogButton"));
        // The caption Text is a child of the button, so each clone carries its own caption.
        Add<DialogButtonControllerScript>(button, ("button", button.AddComponent<Selectable>()), ("buttonText", Label("Caption", button)));
        // There is one sprite per EDialogType, and the controller picks one by the shown dialog's
        // type.
        Add<DialogUIControllerScript>(dialog,
            ("titleText", Label("DialogTitle", dialog)), ("messageText", Label("DialogMessage", dialog)),
            ("iconImage", Make("DialogIcon", dialog).AddComponent<Image>()),
            ("informationSprite", new Sprite { name = "information" }), ("warningSprite", new Sprite { name = "warning" }), ("errorSprite", new Sprite { name = "error" }),
            ("dialogButtonAsset", button), ("buttonsPanel", Make("DialogButtons", dialog).GetComponent<RectTransform>()));
    }

    private static GameObject MainMenu()
    {
        var menu = Make("MainMenu");
        Add<MainMenuManagerScript>(menu,
            ("collectAnonymousDataTitleTranslation", Translation("Anonymous data")),
            ("collectAnonymousDataMessageTranslation", Translation("May the game collect anonymous usage data?")));
        // The toggle gets both sprites here; which one shows is decided in
        // AudioToggleControllerScript.
        Add<AudioToggleControllerScript>(Make("AudioToggle", menu), ("audioOnSprite", new Sprite { name = "audio on" }), ("audioOffSprite", new Sprite { name = "audio off" }));

        return menu;
    }

    private static GameObject Game()
    {
        var game = Make("Game");
        // The bit is built once as a template with its BitState label and handed to the manager as
        // bitAsset.
        var bit = EngineLoop.Asset(Make("Bit"));
        Add<BitControllerScript>(bit, ("stateText", Label("BitState", bit)));
        // Patterns come from Resources, Plus first and then BigPlus.
        Add<GameManagerScript>(game, ("bitAsset", bit),
            ("patterns", new[] { Resources.Load<PatternObjectScript>("Patterns/Plus"), Resources.Load<PatternObjectScript>("Patterns/BigPlus") }),
            ("levelText", Label("Level", game)), ("scoreText", Label("Score", game)), ("triesText", Label("Tries", game)));

        return game;
    }

    private static GameObject Highscores()
    {
        var highscores = Make("Highscores");
        // The entry template carries one label per column: rank, name, score, tries and level.
        var entry = EngineLoop.Asset(Make("HighscoreEntry"));
        Add<HighscoreEntryControllerScript>(entry, ("rankText", Label("Rank", entry)), ("nameText", Label("Name", entry)),
            ("scoreText", Label("Score", entry)), ("triesText", Label("Tries", entry)), ("levelText", Label("Level", entry)));
        // The online list and the top-100 list each get their own panel under the root.
        Add<HighscoresManagerScript>(highscores, ("highscoreEntryAsset", entry),
            ("onlineHighscoresPanel", Make("OnlineHighscores", highscores).GetComponent<RectTransform>()),
            ("top100HighscoresPanel", Make("Top100Highscores", highscores).GetComponent<RectTransform>()));

        return highscores;
    }

    private static GameObject Credits()
    {
        var credits = Make("Credits");
        // Per this data, Start takes 0.5 s, Texts 1 s, ClearArea 2 s and End 0.5 s, four seconds
        // in all; the text-based assets get a Text, and the panel does not.
        Add<CreditsManagerScript>(credits,
            ("creditsTimes", Json<CreditsTimeData[]>("[{creditsState:'Start',time:0.5},{creditsState:'Texts',time:1},{creditsState:'ClearArea',time:2},{creditsState:'End',time:0.5}]")),
            ("creditsPanelAsset", Animated("CreditsPanel", false)), ("creditsTitleTextAsset", Animated("CreditsTitle", true)), ("creditsTextAsset", Animated("CreditsText", true)),
            ("credits", Json<CreditsData[]>("[{titleTranslation:{translations:[{language:'English',text:'Programming'}]},texts:['Scripts','Stand-in engine']}," +
                "{titleTranslation:{translations:[{language:'English',text:'Music'}]},texts:['Placeholder clips']}]")));

        return credits;
    }

    private static GameObject Settings()
    {
        var settings = Make("Settings");
        // Both volume sliders come from Percent, so each runs up to 100, and each has its own
        // percent label.
        Add<SettingsManagerScript>(settings,
            ("musicVolumeSlider", Percent("MusicVolume", settings)), ("soundEffectsVolumeSlider", Percent("SoundEffectsVolume", settings)),
            ("musicVolumePercentText", Label("MusicVolumePercent", settings)), ("soundEffectsVolumePercentText", Label("SoundEffectsVolumePercent", settings)),
            ("yourNameInputField", Make("YourName", settings).AddComponent<InputField>()),
            ("disableAdsToggle", Make("DisableAds", settings).AddComponent<Toggle>()),
            ("disableCollectingAnonymousData", Make("DisableCollectingAnonymousData", settings).AddComponent<Toggle>()));

        return settings;
    }

    private static GameObject Playlist()
    {
        var playlist = Make("Playlist");
        var panel = EngineLoop.Asset(Make("MusicPanel"));
        // Each music panel template is 400 by 80 units.
        panel.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 80f);
        Add<MusicPanelControllerScript>(panel, ("playSprite", new Sprite { name = "play" }), ("stopSprite", new Sprite { name = "stop" }),
            ("musicTimeSlider", Make("MusicTime", panel).AddComponent<Slider>()), ("playStopButtonImage", Make("PlayStop", panel).AddComponent<Image>()),
            ("titleAuthorText", Label("TitleAuthor", panel)), ("musicTimeText", Label("MusicTimeText", panel)));
        Add<PlaylistManagerScript>(playlist, ("musicPanelAsset", panel));

        return playlist;
    }

    /// <summary>
    /// Every object gets a RectTransform because parents are linked through it, and the console's
    /// show command walks those links to print paths.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the scene root; passing false keeps the object's
        // local values rather than its world position.
        gameObject.AddComponent<RectTransform>().SetParent(parent?.GetComponent<RectTransform>(), false);

        return gameObject;
    }

    private static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    private static Slider Percent(string name, GameObject parent)
    {
        var slider = Make(name, parent).AddComponent<Slider>();
        // A maximum of 100 lets the value read as a percentage.
        slider.maxValue = 100f;

        return slider;
    }

    /// <summary>
    /// Credits templates always get an Animator; only the title and text ones also get a Text.
    /// </summary>
    private static GameObject Animated(string name, bool text)
    {
        var asset = EngineLoop.Asset(Make(name));
        asset.AddComponent<Animator>();

        if (text)
            asset.AddComponent<Text>();

        return asset;
    }

    /// <summary>
    /// Builds a translation with a single English entry, in the JSON shape that
    /// TranslationObjectScript is read from.
    /// </summary>
    private static TranslationObjectScript Translation(string english) => Json<TranslationObjectScript>($"{{translations:[{{language:'English',text:'{english}'}}]}}");

    private static T Json<T>(string json) => JsonUtility.FromJson<T>(json);

    /// <summary>
    /// Wraps one listener in a UnityEvent, the type that serialized event fields hold.
    /// </summary>
    private static UnityEvent Event(UnityAction action)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(action);

        return unityEvent;
    }

    /// <summary>Adds the component with its serialized fields set, as a scene holds them.</summary>
    private static T Add<T>(GameObject gameObject, params (string Field, object Value)[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();

        // Fields are set in the order given, after the component has been added.
        foreach (var (field, value) in fields)
            Set(component, field, value);

        return component;
    }

    private static void Set(object target, string field, object value)
    {
        // With these flags GetField finds non-public instance fields, but not private ones
        // declared in a base class. A name it misses gives null, and the call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
