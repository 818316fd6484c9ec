/*
 * Xunit tests drive the game through the static Game helpers: each test calls Start, then presses
 * or holds keys and steps frames, asserting on the player's State, animation Clip, globals and
 * rigidbody velocity.
 */
using UnityEngine;
using Xunit;
using static Game;

public class RuleTests
{
    [Fact]
    public void ADoorTakesEOnlyOnceFullyShownAndNotWhileHurt()
    {
        Start();
        Load(1, 8f);
        Frames(1);
        Press(KeyCode.E);
        // The door's alpha is not yet 1 here, so this E must not enter the monitor game.
        Assert.NotEqual((int)EnumActiveState.eMonitorGame, State);
        Until(() => Get<SpriteRenderer>("MonitorDoor").color.a == 1f);
        // After H, State is WALK_HURT, and the E that follows is ignored.
        Press(KeyCode.H);
        Press(KeyCode.E);
        Assert.Equal(Define.WALK_HURT, State);
    }

    [Fact]
    public void WithTheCandleLitThePlayerAlwaysStandsUpBackwards()
    {
        Start();
        LightTheCandle();
        for (int i = 0; i < 10; i++)
        {
            Press(KeyCode.C);
            // Waiting for either stand-up clip lets the next assert catch a front clip instead of
            // timing out.
            Until(() => Clip == Define.STAND_UP_BACK || Clip == Define.STAND_UP_FRONT);
            Assert.Equal(Define.STAND_UP_BACK, Clip);
            // Back to STAND before the next C, so each of the ten rounds starts alike.
            Until(() => State == Define.STAND);
        }
    }

    [Fact]
    public void DeathPutsOutTheCandle()
    {
        Start();
        LightTheCandle();
        Press(KeyCode.K);
        Until(() => !GlobalData.g_bHandLightOn, 2);
    }

    [Fact]
    public void ARunHurtPushesOnAtFiveUnitsAndKillsAtZeroHP()
    {
        Start();
        // With 20 HP, the single hurt below ends in DEATH.
        GlobalData.g_iPlayerHP = 20;
        Hold(KeyCode.LeftArrow, KeyCode.LeftShift);
        Until(() => State == Define.RUN);
        Press(KeyCode.H);
        // Running left, the hurt sets horizontal velocity to -5.
        Assert.Equal(-5f, Find<Player>().GetComponent<Rigidbody2D>().velocity.x);
        Until(() => Clip == Define.DEATH);
        // Once the death clip plays, horizontal velocity is 0.
        Assert.Equal((Define.DEATH, 0f), (State, Find<Player>().GetComponent<Rigidbody2D>().velocity.x));
    }
}
