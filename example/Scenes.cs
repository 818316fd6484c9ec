// The game's two scenes, built on the engine stand-in the way Unity loads them from its scene
// files: objects, components and serialized fields. Art and sound are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each builder runs inside Engine.Load after every object not kept by DontDestroyOnLoad is
/// destroyed, so each scene rebuilds all it needs, with Common shared by both.
/// </summary>
public static class Scenes
{
    // iSceneID : 0 : Locked Room, 1 : Corridor
    public static readonly string[] Names = { "Locked Room", "Corridor" };

    /// <summary>
    /// Builder order sets the scene indexes and matches Names: 0 is LockedRoom and 1 is Corridor.
    /// Scene 0 is built at once, but its Start calls wait for the first Engine.Frame.
    /// </summary>
    public static void Start() => Engine.Start(new Action[] { LockedRoom, Corridor }, 0);

    static void LockedRoom()
    {
        // Common runs first so its objects lead Engine.objects, which is the order
        // FindObjectOfType searches and the order Frame sends Start and Update in.
        Common();
        Door("WoodDoor", 6f, Define.WOOD_DOOR, 1, -8f, -1f, true, "DoorOpen");
        GameObject quit = Make("Quit", 0f, 3f);
        quit.AddComponent<Image>();
        // Set finds fields by exact name, so these strings must match UIButton's fields as spelled
        // there; a name that matches nothing makes Set throw.
        Set(quit.AddComponent<UIButton>(), "spriteNormal", new Sprite("QuitNormal"), "spriteHover", new Sprite("QuitHover"),
            "spriteCLick", new Sprite("QuitClick"));
        quit.AddComponent<OnClick>().action = () => Object.FindObjectOfType<SceneJumper>().QuitGame();
        GameObject restart = Make("Restart", 0f, 2f);
        restart.AddComponent<Image>();
        // Any Awake of CustomButton runs inside AddComponent, before button and the sprites below
        // are assigned; they are in place by its Start.
        CustomButton custom = restart.AddComponent<CustomButton>();
        custom.button = restart.AddComponent<Button>();
        custom.normalSprite = new Sprite("RestartNormal");
        custom.highlightedSprite = new Sprite("RestartHighlighted");
        custom.pressedSprite = new Sprite("RestartPressed");
        custom.disabledSprite = new Sprite("RestartDisabled");
        // LoadScene only records the index, so the Locked Room is rebuilt at the end of the next
        // Engine.Frame, not during the click.
        restart.AddComponent<OnClick>().action = () =>
        {
            Object.FindObjectOfType<GameStatus>().ResetGame();
            Object.FindObjectOfType<SceneJumper>().LoadScene(0);
        };
    }

    static void Corridor()
    {
        Common();
        Door("Stairs", -10f, Define.STAIRS, 0, 5f, 0f, false, "Steps");
        Door("MonitorDoor", 8f, Define.WOOD_DOOR, -1, 0f, 0f, false, "DoorOpen");
    }

    static void Common()
    {
        GameObject camera = Make("Main Camera", 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraRig>();
        Make("GameStatus", 0f, 0f).AddComponent<GameStatus>();
        Make("Resolution", 0f, 0f).AddComponent<SetResolution>();
        GameObject mask = Make("BlackMask", 0f, 0f);
        mask.AddComponent<Image>();
        mask.AddComponent<AudioSource>().clip = new AudioClip("DoorClose", 1f);
        mask.AddComponent<SceneJumper>();
        Make("HPValue", -6f, 4f).AddComponent<Text>().text = "100 / 100";
        Make("MPValue", -6f, 3.5f).AddComponent<Text>().text = "80 / 80";
        Make("CPValue", -6f, 3f).AddComponent<Text>().text = "100 / 100";

        GameObject player = Make("Player", 0f, -2f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Collider2D>().size = new Vector2(1f, 2f);
        // Clip lengths are the seconds a clip that does not loop reports isPlaying; at 1/60 s a
        // frame, Walk's 1.1 s lasts about 66 frames.
        Set(player.AddComponent<Player>(), "m_acWalk", new AudioClip("Walk", 1.1f), "m_acRun", new AudioClip("Run", 0.8f),
            "m_acCandleOn", new AudioClip("CandleOn", 1.2f), "m_acCandleOff", new AudioClip("CandleOff", 0.9f));
        GameObject lantern = Make("HandLantern", -1.2f, -1.85f);
        lantern.AddComponent<Light>();
        Set(lantern.AddComponent<CandleOnHand>(), "m_fSwingX", new[] { -0.05f, 0.05f }, "m_fSwingY", new[] { -0.05f, 0.05f },
            "m_fLightRange", new[] { 7f, 8f }, "m_fLightIntensity", new[] { 7f, 8f });
        Make("FaceLight", 0f, -1.5f).AddComponent<Light>().gameObject.AddComponent<CandleLightOnFace>();
        GameObject candle = Make("WallCandle", 3f, 0.5f);
        candle.AddComponent<Light>();
        Set(candle.AddComponent<CandleLight>(), "m_fSwingX", new[] { -0.05f, 0.05f }, "m_fSwingY", new[] { -0.05f, 0.05f },
            "m_fLightRange", new[] { 3f, 4f }, "m_fLightIntensity", new[] { 2f, 3f });
        Make("FlickerLight", -4f, 1f).AddComponent<Light>().gameObject.AddComponent<TwinkleLight>();
        Make("Foreground", 0f, -3f).AddComponent<Foreground>();
    }

    static void Door(string name, float x, int type, int scene, float playerX, float playerScale, bool goInside, string sound)
    {
        GameObject door = Make(name, x, -2f);
        door.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        door.AddComponent<AudioSource>().clip = new AudioClip(sound, 1f);
        Collider2D trigger = door.AddComponent<Collider2D>();
        // As a trigger, it makes Engine.Triggers send OnTriggerEnter2D and OnTriggerExit2D to this
        // object's scripts, Door included, as other colliders start or stop overlapping it.
        trigger.isTrigger = true;
        // Doors and the player are built at y -2, so only x counts. The widths sum to 1.5 + 1 =
        // 2.5, so the player overlaps WoodDoor at 6 while his x is strictly between 4.75 and 7.25.
        trigger.size = new Vector2(1.5f, 3f);
        Set(door.AddComponent<Door>(), "m_iDoorType", type, "m_iSceneID", scene, "m_fPlayerX", playerX,
            "m_fPlayerScale", playerScale, "m_bGoInside", goInside);
    }

    /// <summary>
    /// The constructor registers the object with the engine, so it is live at once.
    /// </summary>
    static GameObject Make(string name, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    // Serialized fields, set as Unity sets them from the scene file.
    static void Set(Component c, params object[] fieldsAndValues)
    {
        // Arguments come in pairs of name and value. An odd count throws at the last name, and
        // GetField searches only the concrete type, so it misses private fields of a base class.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            c.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(c, fieldsAndValues[i + 1]);
        }
    }

    /// <summary>
    /// A pointer event on a named UI object, delivered as its EventTrigger and Button would.
    /// </summary>
    public static bool Pointer(string pointerEvent, string objectName)
    {
        GameObject target = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == objectName);
        UIButton button = target?.GetComponent<UIButton>();
        // An unknown event returns false, and Program echoes the line with "??"; a known one
        // returns whether a live object had that name.
        switch (pointerEvent)
        {
            case "enter": button?.ButtonHovered(); break;
            case "exit": button?.ButtonLeave(); break;
            case "down": button?.ButtonPressed(); break;
            case "up": button?.ButtonReleased(); break;
            case "click":
                button?.ButtonClicked();
                // Restart has no UIButton, so a click there runs only its action; an OnClick whose
                // action is null throws.
                target?.GetComponent<OnClick>()?.action();
                break;
            default: return false;
        }
        return target;
    }

    /// <summary>
    /// One line of what a player would see and hear.
    /// </summary>
    public static string Status()
    {
        // Expects a Player, a CandleOnHand with a Light and a SceneJumper with an Image, as Common
        // builds them; without them this throws.
        Transform player = Object.FindObjectOfType<Player>().transform;
        Light lantern = Object.FindObjectOfType<CandleOnHand>().GetComponent<Light>();
        string doors = string.Join(" ", Object.FindObjectsOfType<Door>().Select(d => $"{d.name} {d.GetComponent<SpriteRenderer>().color.a:0.00}"));
        string menu = string.Concat(Object.FindObjectsOfType<Image>().Where(i => i.sprite).Select(i => $" | {i.name} {i.sprite.name}"));
        string sounds = string.Join(", ", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => $"{a.clip.name} {a.volume:0.00}"));
        // A negative x scale prints as facing right; MP is flagged red when its text's green
        // channel is exactly 0.
        return $"{Names[Engine.scene]} | state {GlobalData.g_iActiveState} | x {player.position.x:0.00} facing {(player.localScale.x < 0 ? "right" : "left")}" +
            $" | HP {GlobalData.g_textHP.text} | MP {GlobalData.g_textMP.text}{(GlobalData.g_textMP.color.g == 0f ? " red" : "")} | CP {GlobalData.g_textCP.text}" +
            $" | lantern {(GlobalData.g_bHandLightOn ? "on" : "off")} range {lantern.range:0.00} intensity {lantern.intensity:0.00} x {lantern.transform.position.x:0.00}" +
            $" | {doors} | mask {Object.FindObjectOfType<SceneJumper>().GetComponent<Image>().color.a:0.00} | sound {(sounds == "" ? "-" : sounds)}" +
            $" | {Screen.width}x{Screen.height} {(Screen.fullScreen ? "fullscreen" : "windowed")}{menu}";
    }
}

/// <summary>
/// The camera rig keeps the camera at the player's x.
/// </summary>
public class CameraRig : MonoBehaviour
{
    /// <summary>
    /// Looks the Player up every frame, so it follows the one built by the latest scene load.
    /// </summary>
    void Update()
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(Object.FindObjectOfType<Player>().transform.position.x, pos.y, pos.z);
    }
}

/// <summary>
/// What a UI object's click runs, as its Button's OnClick list in the scene holds it.
/// </summary>
public class OnClick : MonoBehaviour
{
    public Action action;
}
