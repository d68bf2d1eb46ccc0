// The game's scene as the Unity editor would hold it, built in code: its objects, the prefabs and
// the fields that the Inspector wires. Plain placeholders, no art. The tests build the same scene.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Build fills Materials as it goes, so commands that pass a material by name work only after it
/// has run.
/// </summary>
public static class Scene
{
    /// <summary>The scene's materials by name, for the commands that pass one.</summary>
    public static readonly Dictionary<string, Material> Materials = new Dictionary<string, Material>();

    /// <summary>The GameManager method that each toggle's change calls.</summary>
    public static readonly Dictionary<string, string> ToggleHandlers = new Dictionary<string, string>
    {
        ["MusicToggle"] = "HandleMusic",
        ["VibrateToggle"] = "HandleVibrate",
    };

    /// <summary>
    /// The order matters where objects refer to each other: the player exists before the camera
    /// that follows it, and the prefabs and texts exist before GameManager receives them.
    /// </summary>
    public static void Build()
    {
        Material white = Mat("white", 1, 1, 1);
        // These four become GameManager.currentColors, from which PlayerBall.ChangeColor takes one
        // at random; the platform colours become its PlatformMaterials.
        var ballColors = new List<Material> { Mat("red", 1, 0, 0), Mat("green", 0, 1, 0), Mat("blue", 0, 0, 1), Mat("yellow", 1, 1, 0) };
        var platformColors = new List<Material> { Mat("pink", 1, 0.5f, 0.8f), Mat("teal", 0, 0.6f, 0.6f), Mat("orange", 1, 0.6f, 0) };

        GameObject player = Make("Player", new Vector3(0, 1, 0), "Player");
        player.AddComponent<MeshRenderer>().sharedMaterial = white;
        // The player starts kinematic with its trail off, the state that PlayerBall.RestartGame
        // puts it back into.
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<Collider>();
        player.AddComponent<TrailRenderer>().enabled = false;
        player.AddComponent<PlayerBall>();

        GameObject camera = Make("Main Camera", new Vector3(0, 5, -10), "MainCamera");
        camera.AddComponent<Camera>();
        Set(camera.AddComponent<CameraFollow>(), "target", player);
        // Bounds is a child of the camera at local y -10, so it moves with the camera; its
        // collider is a trigger.
        Make<BoundsKeeps>("Bounds", new Vector3(0, -10, 0), parent: camera).gameObject.AddComponent<Collider>().isTrigger = true;

        // A stair: six hidden obstacle points across it, and its score text, which ClearPlatform
        // keeps because it is tagged Point too.
        GameObject platform = Make("Platform");
        platform.AddComponent<MeshRenderer>().sharedMaterial = white;
        platform.AddComponent<Collider>();
        PlatformScript stair = platform.AddComponent<PlatformScript>();
        stair.verticalPush = 5;
        stair.horizontalPush = 2;
        stair.points = new List<Transform>();
        // The six points sit 0.5 apart at x = -1.25 + i * 0.5, from -1.25 to 1.25, centred on the
        // stair and 0.25 above it; they start inactive.
        for (int i = 0; i < 6; i++)
        {
            ObstacleScript obstacle = Make<ObstacleScript>("Point", new Vector3(-1.25f + i * 0.5f, 0.25f, 0), "Point", platform, false);
            Set(obstacle, "obsGo", obstacle.gameObject);
            obstacle.gameObject.AddComponent<Collider>().isTrigger = true;
            stair.points.Add(obstacle.transform);
        }
        // The score text also starts inactive, half a unit above the stair.
        TextMeshPro stairScore = Make<TextMeshPro>("PlatformScore", new Vector3(0, 0.5f, 0), "Point", platform, false);
        stairScore.text = "+1";
        Set(stair, "platformScoreText", stairScore);
        Set(platform.AddComponent<PlatformCollisionDetector>(), "platformScript", stair);
        // From here the platform and its children leave the scene's object list and serve only as
        // the template that GameManager receives as platformPrefab.
        Engine.Prefab(platform);

        GameObject colorBall = Make("ColorBall");
        ColoredBall ball = colorBall.AddComponent<ColoredBall>();
        ball.mr = colorBall.AddComponent<MeshRenderer>();
        ball.mr.sharedMaterial = white;
        colorBall.AddComponent<Collider>().isTrigger = true;
        Set(ball, "onCollectParticles", Make<ParticleSystem>("CollectParticles", parent: colorBall));
        // The container starts inactive, so BallScore beneath it is inactive in the hierarchy too
        // until the container is switched on.
        GameObject textContainer = Make("TextContainer", parent: colorBall, active: false);
        Set(ball, "textContainer", textContainer);
        Set(ball, "scoreText", Make<TextMeshPro>("BallScore", parent: textContainer));
        Set(ball, "bonusParticles", Make<ParticleSystem>("BonusParticles", parent: colorBall));
        Engine.Prefab(colorBall);

        GameObject sideObject = Make("SideObject");
        sideObject.AddComponent<MeshRenderer>().sharedMaterial = white;
        Engine.Prefab(sideObject);

        // Public fields are assigned directly; the private serialized ones go through Set by their
        // exact field name.
        GameManager gm = Make<GameManager>("GameManager");
        gm.colorBall = colorBall;
        gm.platformPrefab = platform;
        gm.player = player;
        gm.currentColors = ballColors;
        gm.PlatformMaterials = platformColors;
        gm.standartMat = white;
        gm.playerInfo = new SaveInfo();
        Set(gm, "scoreText", Make<TextMeshProUGUI>("ScoreText"));
        Set(gm, "mainMenuHighScore", Make<TextMeshProUGUI>("MainMenuHighScore"));
        Set(gm, "currentScoreTexts", new List<TextMeshProUGUI> { Make<TextMeshProUGUI>("CurrentScore") });
        Set(gm, "highScoreTexts", new List<TextMeshProUGUI> { Make<TextMeshProUGUI>("HighScore") });
        TextMeshProUGUI gems = Make<TextMeshProUGUI>("Gems");
        // Gems carries an Animator on the same object as its text.
        gems.gameObject.AddComponent<Animator>();
        Set(gm, "currencyTexts", new List<TextMeshProUGUI> { gems });
        Set(gm, "UiAnim", Make<Animator>("UI"));
        Set(gm, "settingsAnim", Make<Animator>("Settings"));
        Set(gm, "shopViewGo", Make<RectTransform>("Shop", active: false).gameObject);
        // Each sound's object is named after its field, so AudioSource.Play prints which one
        // sounded.
        foreach (string sound in new[] { "ballCollectedAudio", "jumpSound", "bonusCollectSound", "loseSound", "highScoreSound", "unlockSound", "iapSound", "newGameSound" })
        {
            Set(gm, sound, Make<AudioSource>(sound));
        }
        // The side spawners stand at x = -6 and x = 6, 2 up and 12 ahead.
        Set(gm, "sideObjectSpawner1", Make("SideSpawnerLeft", new Vector3(-6, 2, 12)));
        Set(gm, "sideObjectSpawner2", Make("SideSpawnerRight", new Vector3(6, 2, 12)));
        Set(gm, "sideObjectsPrefab", sideObject);
        Set(gm, "keepPlayingBtnGo", Make("KeepPlayingButton", active: false));
        Set(gm, "keepPlayingCounter", Make<TextMeshProUGUI>("KeepPlayingCounter", active: false));
        // The toggle objects are named as the keys of ToggleHandlers, so the example's toggle
        // command can find them by name.
        Set(gm, "musicToggle", Make<Toggle>("MusicToggle").gameObject);
        Set(gm, "musicOn", Make("MusicOn"));
        Set(gm, "musicOff", Make("MusicOff"));
        Set(gm, "vibrateToggle", Make<Toggle>("VibrateToggle").gameObject);
        Set(gm, "vibrateOn", Make("VibrateOn"));
        Set(gm, "VibrateOff", Make("VibrateOff"));
        // The mixer is an asset, not a GameObject, so it is never in the scene's object list.
        Set(gm, "masterAudioMixer", new AudioMixer { name = "Master" });

        Make<AdManager>("AdManager");
        Make<GooglePlayScript>("GooglePlay");
        Make<DestroyerScript>("Destroyer");
    }

    /// <summary>
    /// Registers the material in Materials under its name and returns it; a repeated name replaces
    /// the earlier entry.
    /// </summary>
    static Material Mat(string name, float r, float g, float b) => Materials[name] = new Material { name = name, color = new Color(r, g, b) };

    /// <summary>
    /// A null parent leaves a root object, whose local position is its world position; the object
    /// is switched active or inactive only after it is placed.
    /// </summary>
    static GameObject Make(string name, Vector3 position = default, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        go.transform.localPosition = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component of type T to a new object and returns the component, not the object.
    /// </summary>
    static T Make<T>(string name, Vector3 position = default, string tag = "Untagged", GameObject parent = null, bool active = true)
        where T : Component, new() => Make(name, position, tag, parent, active).AddComponent<T>();

    /// <summary>Sets a serialized field, private ones included, as the Inspector does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
