using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class NewGameTests
    {
        readonly ITestOutputHelper o;
        public NewGameTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.Build();
            EngineHost.Frame();
            System.IO.File.AppendAllText("/tmp/w6/log.txt", "money " + main.money + " text " + Scene.Text("MonitorAgreementText") + "\n");
            for (int f = 0; f < 210; f++) EngineHost.Frame();
            var next = main.getObject("MonitorAgreementNext");
            for (int i = 0; i < 3; i++) EngineHost.Click(next);
            System.IO.File.AppendAllText("/tmp/w6/log.txt", Scene.Text("MonitorAgreementText") + "\n");
            EngineHost.Click(main.getObject("MonitorAgreementAcept"));
            System.IO.File.AppendAllText("/tmp/w6/log.txt", Scene.Text("MonitorAgreementText") + "\n");
            EngineHost.Click(main.getObject("MonitorAgreementOk"));
            for (int s = 0; s < 16; s++)
            {
                for (int f = 0; f < 60; f++) EngineHost.Frame();
                var inst = (installAppInterface)main.getObject("desktopMonitorCameras").GetComponent(typeof(installAppInterface));
                System.IO.File.AppendAllText("/tmp/w6/log.txt", $"init={typeof(firstdayController).GetField("init", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(main.getObject("firstdayContainer").GetComponent(typeof(firstdayController)))} ts={Time.timeScale} t={Time.time} ready={main.ready} inst={inst.appInstalled} fd={main.getObject("firstdayContainer")?.activeSelf} clock={m.clockText.text} stories={main.storiesControllers?.Count} money={Scene.Text("moneyText")} start={main.gameStart}\n");
            }
        }
    }
}
