/*
 * Checks that, with an empty candle, F leaves TIPSY and the candle alone, but from STAND switches
 * to LIGHT_ONOFF_SWITCH and refills the candle to 100.
 */
using UnityEngine;
using Xunit;

public class GameStatusTests
{
    [Fact]
    public void FAsksForTheLightAndRefillsAnEmptyCandleUnlessAStateBlocksIt()
    {
        Game.Reset();
        // This scene holds GameStatus alone, so no Player script changes the state between
        // presses.
        Engine.Start(new System.Action[] { () => new GameObject("GameStatus").AddComponent<GameStatus>() }, 0);
        GlobalData.g_iCandleCP = 0;
        GlobalData.g_iActiveState = Define.TIPSY;
        Game.Press(KeyCode.F);
        Assert.Equal((Define.TIPSY, 0), (GlobalData.g_iActiveState, GlobalData.g_iCandleCP));

        GlobalData.g_iActiveState = Define.STAND;
        Game.Press(KeyCode.F);
        Assert.Equal((Define.LIGHT_ONOFF_SWITCH, 100), (GlobalData.g_iActiveState, GlobalData.g_iCandleCP));
    }
}
