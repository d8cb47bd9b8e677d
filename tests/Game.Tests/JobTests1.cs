using System;
using System.Linq;
using BaseGame;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class JobTests1 : GameTest
{
    readonly ITestOutputHelper o;
    public JobTests1(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Probe()
    {
        Race(1);
        var p = GameManager.Instance._player;
        var a1 = GameManager.Instance.aiPlayers[0];
        var a2 = GameManager.Instance.aiPlayers[1];
        for (int i = 0; i < 40; i++)
        {
            Wait(0.5f);
            o.WriteLine($"{Time.time:F1} p={p.transform.position} pt={p.currentPoint} act={p.playerActive} a1={a1.transform.position.z:F1}/{a1.playerActive} a2={a2.transform.position.z:F1}/{a2.playerActive} hint={Shown("TapHint")} coins={TextOf("CoinsTxt")} ranks={p.rankTxt.text}{a1.rankTxt.text}{a2.rankTxt.text}");
        }
    }
}
