using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DayCycleTests
    {
        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.NewGame();
            main.time = main.dayConstant + 9 * main.hourConstant - 2;
            for (int s = 0; s < 12; s++)
            {
                for (int f = 0; f < 30; f++) EngineHost.Frame();
                System.IO.File.AppendAllText("/tmp/w6/log.txt", $"ts={Time.timeScale} day={main.day} clock={Scene.Text("clock")} summary={main.getObject("Summary").activeSelf} status={main.status} endingDay={m.endingDay} alpha={m.blackScreenInterfaceComponent.getAlphaState()} save={File.Exists(Application.persistentDataPath + "/game.save")} text={Scene.Text("summaryText")}\n");
            }
        }
    }
}
