/*
 * Xunit tests check scene behaviour through the static Game helpers: the BlackMask fade, doors and
 * stairs that load scenes and place the player, candle light jitter, foreground parallax,
 * resolution keys and menu buttons. Each test calls Start first. Doors and stairs are used only
 * after their sprite alpha reaches 1. Scene changes are checked through Engine.scene and the
 * sceneLoaded event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class SceneTests
{
    /// <summary>
    /// Doors and stairs fade in by sprite alpha, and the tests wait for 1 before pressing E.
    /// </summary>
    static float Alpha(string name) => Get<SpriteRenderer>(name).color.a;
    /// <summary>
    /// Its alpha tracks the fade: tests wait for 1 after a door and for 0 once a scene is shown.
    /// </summary>
    static Image Mask => Get<Image>("BlackMask");

    [Fact]
    public void ASceneStartsFromBlackWithOneGameStatusAtThirtyFPSAndTheSavedResolution()
    {
        Start();
        GameStatus status = Find<GameStatus>();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(Mask.color.a < 1f);
        // These are set before the load so the new scene applies them.
        GlobalData.g_iResolution = 3;
        GlobalData.g_bWalking = false;
        Load(1, 0f);
        Assert.Equal(new[] { status }, Object.FindObjectsOfType<GameStatus>());
        Frames(1);
        // With g_bWalking false, LeftShift reads as held one frame after the load.
        Assert.True(Input.GetKey(KeyCode.LeftShift));
        // Code 3 maps to sizes[1], windowed since 3 is odd, as in the resolution-key test.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        float alpha = Mask.color.a;
        Assert.True(alpha < 1f);
        Until(() => Mask.color.a == 0f, 80);
    }

    [Fact]
    public void TheHPLabelShowsTheHPAfterADoor()
    {
        Start();
        Press(KeyCode.H);
        Load(1, 0f);
        Assert.Equal("80 / 100", GlobalData.g_textHP.text);
    }

    [Fact]
    public void AWoodDoorFadesInAndTakesThePlayerInsideToTheNextScene()
    {
        Start();
        Until(() => Mask.color.a == 0f);
        Hold(KeyCode.RightArrow);
        // Releasing as soon as the door starts to appear keeps the player in its range while it
        // finishes fading in.
        Until(() => Alpha("WoodDoor") > 0f);
        Release(KeyCode.RightArrow);
        Until(() => Alpha("WoodDoor") == 1f);
        Press(KeyCode.E);
        Assert.True(Get<AudioSource>("WoodDoor").isPlaying);
        // After E, the player plays TURN before the scene changes.
        Until(() => Clip == Define.TURN, 2);
        Until(() => Engine.scene == 1 && Mask.color.a == 1f);
        Frames(1);
        // In scene 1, the player appears at x -8, facing -1.
        Assert.Equal((-8f, -1f), (PlayerTransform.position.x, PlayerTransform.localScale.x));
        // The BlackMask sound plays on arrival through this door, but not after the stairs below.
        Assert.Equal((Define.STAND, true), (State, Get<AudioSource>("BlackMask").isPlaying));
        Until(() => Mask.color.a == 0f, 80);
    }

    [Fact]
    public void StairsKeepTheFacingAndTheMonitorDoorStartsTheMonitorGame()
    {
        Start();
        // The facing is set before the load; the stairs keep it, putting the player at x 5 in
        // scene 0 with scale -1.
        GlobalData.g_fPlayerScaleX = -1f;
        Load(1, -9.5f);
        Until(() => Alpha("Stairs") == 1f);
        Press(KeyCode.E);
        Until(() => Engine.scene == 0);
        Frames(1);
        Assert.Equal((5f, -1f), (PlayerTransform.position.x, PlayerTransform.localScale.x));
        Assert.Equal((Define.STAND, false), (State, Get<AudioSource>("BlackMask").isPlaying));

        Load(1, 8f);
        Until(() => Alpha("MonitorDoor") == 1f);
        Press(KeyCode.E);
        Assert.Equal((int)EnumActiveState.eMonitorGame, State);
        // Walking left, away from the door, fades it back to alpha 0.
        Hold(KeyCode.LeftArrow);
        Until(() => Alpha("MonitorDoor") == 0f);
    }

    [Fact]
    public void TheWallCandleJittersWithinItsRangesAndTheFlickerLightSwitches()
    {
        Start();
        Light candle = Get<Light>("WallCandle"), flicker = Get<Light>("FlickerLight");
        var intensities = new System.Collections.Generic.HashSet<float>();
        // Four frames pass before sampling starts.
        Frames(4);
        for (int i = 0; i < 1500; i++)
        {
            Frames(1);
            // Every frame: range 3 to 4, intensity 2 to 3, and x within 0.05 of 3.
            Assert.InRange(candle.range, 3f, 4f);
            Assert.InRange(candle.intensity, 2f, 3f);
            Assert.InRange(candle.transform.position.x, 2.95f, 3.05f);
            intensities.Add(flicker.intensity);
        }
        // Over 1500 frames, flicker intensity takes only 0 and 50, and both occur.
        Assert.Equal(new[] { 0f, 50f }, intensities.Order());
    }

    [Fact]
    public void TheForegroundMovesAgainstTheCamera()
    {
        Start();
        Hold(KeyCode.LeftArrow);
        Frames(40);
        float camera = Find<Camera>().transform.position.x;
        // After 40 frames walking left, the camera's x is the player's x plus 3.5/30, to three
        // places.
        Assert.Equal(PlayerTransform.position.x + 3.5f / 30, camera, 3);
        // Foreground x is camera x over -2.5749998: a camera at -2.575 puts it at 1, on the
        // opposite side.
        Assert.Equal(camera / -2.5749998f, Get<Transform>("Foreground").position.x, 3);
    }

    [Fact]
    public void NumberKeysSetTheResolutionAndKeepItsCode()
    {
        Start();
        var sizes = new[] { (960, 540), (1280, 720), (1920, 1080) };
        for (int code = 1; code <= 6; code++)
        {
            // Codes 1 to 6 press keys Alpha1 to Alpha6.
            Press(KeyCode.Alpha1 + code - 1);
            // Pairs share a size: code 5 gives sizes[2], 1920x1080 windowed (odd), and code 6 the
            // same size fullscreen.
            Assert.Equal((sizes[(code - 1) / 2], code % 2 == 0, code),
                ((Screen.width, Screen.height), Screen.fullScreen, GlobalData.g_iResolution));
        }
    }

    [Fact]
    public void MenuButtonsSwapSpritesQuitAndRestart()
    {
        Start();
        Image quit = Get<Image>("Quit");
        Assert.Equal("QuitNormal", quit.sprite.name);
        Scenes.Pointer("enter", "Quit");
        Assert.Equal("QuitHover", quit.sprite.name);
        Scenes.Pointer("down", "Quit");
        // Down then exit keeps the Click sprite until the pointer goes up.
        Scenes.Pointer("exit", "Quit");
        Assert.Equal("QuitClick", quit.sprite.name);
        Scenes.Pointer("up", "Quit");
        Assert.Equal("QuitNormal", quit.sprite.name);

        Button restart = Get<Button>("Restart");
        // Restart relies on the Button's SpriteSwap transition, not on handlers like Quit.
        Assert.Equal((Selectable.Transition.SpriteSwap, "RestartNormal", "RestartHighlighted", "RestartPressed", "RestartDisabled"),
            (restart.transition, Get<Image>("Restart").sprite.name, restart.spriteState.highlightedSprite.name,
            restart.spriteState.pressedSprite.name, restart.spriteState.disabledSprite.name));
        int loads = 0;
        System.Action<int> loaded = scene => loads++;
        Engine.sceneLoaded += loaded;
        Scenes.Pointer("click", "Restart");
        Until(() => loads == 1, 80);
        // The handler is removed so loads later in this test are not counted.
        Engine.sceneLoaded -= loaded;
        Assert.Equal(0, Engine.scene);
        Frames(1);
        // After the restart there is still a single GameStatus.
        Assert.Single(Object.FindObjectsOfType<GameStatus>());

        Scenes.Pointer("click", "Quit");
        // Clicking Quit clears Engine.running.
        Assert.False(Engine.running);
    }
}
