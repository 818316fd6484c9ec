/*
 * Plays the example scenes through Game and checks the player frame by frame: movement and turns,
 * idle animations, staggering and tiring with MP, the candle's CP, hurt and death, sounds and the
 * lantern. Each test begins with Start, which restores GlobalData's fields and rebuilds the Locked
 * Room, and Until fails after 600 frames unless told otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PlayerTests
{
    [Fact]
    public void ArrowsWalkAndLeftShiftRunsThenReleasingStands()
    {
        Start();
        Hold(KeyCode.LeftArrow);
        // Two frames let the walk begin before x is taken, so the 30 frames that follow hold
        // steady walking: 3.5 units, about 0.117 a frame.
        Frames(2);
        float x = PlayerTransform.position.x;
        Frames(30);
        Assert.Equal(-3.5f, PlayerTransform.position.x - x, 3);
        Hold(KeyCode.LeftShift);
        Frames(2);
        x = PlayerTransform.position.x;
        Frames(15);
        // Running covers 4 units in 15 frames, about 0.267 a frame, more than twice the walk.
        Assert.Equal(-4f, PlayerTransform.position.x - x, 3);
        Release(KeyCode.LeftArrow, KeyCode.LeftShift);
        Frames(1);
        Assert.Equal((Define.STAND, 0f), (State, Find<Player>().GetComponent<Rigidbody2D>().velocity.x));
    }

    [Fact]
    public void TurningWhileMovingPlaysTheTurnThenFlipsTheFacing()
    {
        Start();
        Hold(KeyCode.RightArrow);
        Frames(1);
        // The player starts with x scale 1, so the right arrow first plays the turn; the scale
        // flips to -1 on the next frame.
        Assert.Equal((Define.WALK_TURN, 1f), (State, PlayerTransform.localScale.x));
        Frames(1);
        Assert.Equal(-1f, PlayerTransform.localScale.x);
        Until(() => State == Define.WALK);
        Hold(KeyCode.LeftShift);
        Frames(2);
        Release(KeyCode.RightArrow);
        Hold(KeyCode.LeftArrow);
        Frames(1);
        Assert.Equal((Define.RUN_TURN, -1f), (State, PlayerTransform.localScale.x));
        Frames(1);
        Assert.Equal(1f, PlayerTransform.localScale.x);
    }

    [Fact]
    public void IdleBreathesAndLooksAroundAfterSomeSeconds()
    {
        Start();
        // Idle breathing begins after 19 to 21 frames of standing, and looking around comes 100 to
        // 300 frames after that.
        Assert.InRange(Until(() => State == Define.BREATH), 19, 21);
        Assert.InRange(Until(() => State == Define.LOOK_AROUND), 100, 300);
    }

    [Fact]
    public void RunningStaggersTiresAndRecoversAtTwentyMP()
    {
        Start();
        LightTheCandle();
        Hold(KeyCode.LeftArrow, KeyCode.LeftShift);
        Until(() => State == Define.RUN);
        int mp = GlobalData.g_iPlayerMP;
        // Staggering comes after 89 to 220 frames of running, and the candle is out by the next
        // frame.
        Assert.InRange(Until(() => State == Define.TIPSY), 89, 220);
        Frames(1);
        Assert.False(GlobalData.g_bHandLightOn);
        Until(() => State == Define.SLOW_RUN);
        Until(() => State == Define.RUN);
        Assert.True(GlobalData.g_iPlayerMP < mp);
        mp = GlobalData.g_iPlayerMP;
        Frames(30);
        Assert.Equal(mp - 4, GlobalData.g_iPlayerMP);

        Until(() => State == Define.TIRED);
        float x = PlayerTransform.position.x;
        // At 0 MP the state is TIRED and the MP text is red, with its green channel at 0; with the
        // keys still held, he then stays put for 120 frames.
        Assert.Equal((0, "0 / 80", 0f), (GlobalData.g_iPlayerMP, GlobalData.g_textMP.text, GlobalData.g_textMP.color.g));
        Frames(120);
        Assert.Equal((x, Define.TIRED), (PlayerTransform.position.x, State));
        Until(() => State != Define.TIRED);
        // He recovers at 20 MP with green back at 1, and 30 frames of standing add 4, giving 24.
        Assert.Equal((20, 1f), (GlobalData.g_iPlayerMP, GlobalData.g_textMP.color.g));
        Release(KeyCode.LeftArrow, KeyCode.LeftShift);
        Frames(30);
        Assert.Equal(24, GlobalData.g_iPlayerMP);
    }

    [Fact]
    public void AStaggerSlowsTheRunAndLettingGoStopsIt()
    {
        Start();
        Rigidbody2D body = Find<Player>().GetComponent<Rigidbody2D>();
        Hold(KeyCode.LeftArrow, KeyCode.LeftShift);
        Until(() => State == Define.TIPSY);
        // The stagger moves left at c_fTipsySpeed; once the arrow is released he moves no further
        // until the state is STAND.
        Assert.Equal(-GlobalData.c_fTipsySpeed, body.velocity.x);
        Release(KeyCode.LeftArrow);
        Frames(1);
        float x = PlayerTransform.position.x;
        Until(() => State == Define.STAND);
        Assert.Equal(x, PlayerTransform.position.x);
    }

    [Fact]
    public void TheHandCandleLightsBurnsDownAndIsRefilledAndPutOut()
    {
        Start();
        Light face = Get<Light>("FaceLight"), lantern = Get<Light>("HandLantern");
        Press(KeyCode.F);
        Until(() => GlobalData.g_bHandLightOn);
        Assert.Equal(Define.HAND_LIGHT_ON, Clip);
        Until(() => face.range == 8f);
        Assert.True(lantern.range >= 7f);
        int cp = GlobalData.g_iCandleCP;
        Frames(30);
        // A lit candle burns 10 CP per 30 frames; once it is out, the text reads 0 and the face
        // light's range is 0.
        Assert.Equal(cp - 10, GlobalData.g_iCandleCP);
        Until(() => !GlobalData.g_bHandLightOn);
        Assert.Equal(("0 / 100", 0f), (GlobalData.g_textCP.text, face.range));
        Until(() => State == Define.STAND);
        Press(KeyCode.F);
        Until(() => GlobalData.g_bHandLightOn);
        Assert.Equal(100, GlobalData.g_iCandleCP);
        Until(() => State == Define.STAND);
        Press(KeyCode.F);
        Until(() => !GlobalData.g_bHandLightOn);
        Assert.Equal(Define.HAND_LIGHT_OFF, Clip);
        Until(() => lantern.range == 0f);
    }

    [Fact]
    public void GettingDownStandsUpAgain()
    {
        Start();
        Press(KeyCode.C);
        // The get-down clip must show within 2 more frames of the tap, and either stand-up clip
        // follows.
        Until(() => Clip == Define.GET_DOWN, 2);
        Until(() => Clip != Define.GET_DOWN);
        Assert.Contains(Clip, new[] { Define.STAND_UP_BACK, Define.STAND_UP_FRONT });
        Until(() => State == Define.STAND);
    }

    [Fact]
    public void TurningAroundTurnsBackThenStands()
    {
        Start();
        Press(KeyCode.X);
        Until(() => Clip == Define.TURN, 2);
        Until(() => Clip == Define.TURN_BACK);
        Until(() => State == Define.STAND);
    }

    [Fact]
    public void HurtCostsTwentyHPAndTheLastHurtKills()
    {
        Start();
        Press(KeyCode.H);
        // Each hurt costs 20 HP: 100 to 80 here, 60 while running, and three more from standing
        // reach 0 and DEATH.
        Assert.Equal((Define.WALK_HURT, "80 / 100"), (State, GlobalData.g_textHP.text));
        Until(() => State == Define.STAND);
        Hold(KeyCode.LeftArrow, KeyCode.LeftShift);
        Until(() => State == Define.RUN);
        Press(KeyCode.H);
        Assert.Equal((Define.RUN_HURT, 60), (State, GlobalData.g_iPlayerHP));
        Until(() => State == Define.RUN);
        Release(KeyCode.LeftArrow, KeyCode.LeftShift);
        for (int i = 0; i < 3; i++)
        {
            Until(() => State == Define.STAND);
            Press(KeyCode.H);
        }
        Until(() => Clip == Define.DEATH);
        Assert.Equal((Define.DEATH, 0), (State, GlobalData.g_iPlayerHP));
    }

    [Fact]
    public void DyingAndRevivingOnlyWhileDead()
    {
        Start();
        Press(KeyCode.R);
        // R does nothing unless the player is dead; after K, it restores the state and the full HP
        // text.
        Assert.Equal(Define.STAND, State);
        Press(KeyCode.K);
        Assert.Equal((Define.DEATH, "0 / 100"), (State, GlobalData.g_textHP.text));
        Until(() => Clip == Define.DEATH);
        Press(KeyCode.R);
        Assert.Equal((Define.STAND, "100 / 100"), (State, GlobalData.g_textHP.text));
        Until(() => Clip == Define.STAND);
    }

    [Fact]
    public void SoundsPlayAtTheirOwnVolumes()
    {
        Start();
        AudioSource sound = Find<Player>().GetComponent<AudioSource>();
        Hold(KeyCode.LeftArrow);
        Frames(1);
        Assert.Equal(("Walk", GlobalData.g_cWalkVolume), (sound.clip.name, sound.volume));
        Hold(KeyCode.LeftShift);
        Frames(2);
        Assert.Equal(("Run", GlobalData.g_cRunVolume), (sound.clip.name, sound.volume));
        Release(KeyCode.LeftArrow, KeyCode.LeftShift);
        Frames(1);
        Press(KeyCode.F);
        Until(() => sound.isPlaying);
        Assert.Equal(("CandleOn", GlobalData.g_cHandLightOnOffVolume), (sound.clip.name, sound.volume));
    }

    [Fact]
    public void TheLitLanternFollowsThePlayerAfterHeStoodStill()
    {
        Start();
        LightTheCandle();
        Frames(30);
        Hold(KeyCode.LeftArrow);
        Frames(60);
        // After standing lit for 30 frames and walking left for 60, the lantern hangs 0.9 to 1.5
        // units to the player's left.
        Assert.InRange(Get<Transform>("HandLantern").position.x - PlayerTransform.position.x, -1.5f, -0.9f);
    }

    [Fact]
    public void TheLanternSweepsOnlyOnceWhileTheStateStaysIdle()
    {
        Start();
        LightTheCandle();
        Hold(KeyCode.LeftArrow, KeyCode.LeftShift);
        Until(() => State == Define.RUN);
        // Dying and reviving in one frame leaves the state idle while he runs on to the left.
        Hold(KeyCode.K, KeyCode.R);
        Frames(1);
        // With the state at STAND while he still runs, the lantern must stay less than 0.5 units
        // right of him on each of the 30 frames after a 30-frame wait.
        Assert.Equal(Define.STAND, State);
        Frames(30);
        for (int i = 0; i < 30; i++)
        {
            Frames(1);
            Assert.True(Get<Transform>("HandLantern").position.x - PlayerTransform.position.x < 0.5f);
        }
    }
}
