using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class SaveLoadTests
    {
        readonly ITestOutputHelper o;
        public SaveLoadTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.Build();
            EngineHost.Frame();
            Scene.Frames(210);
            var next = main.getObject("MonitorAgreementNext");
            for (int i = 0; i < 3; i++) EngineHost.Click(next);
            EngineHost.Click(main.getObject("MonitorAgreementAcept"));
            EngineHost.Click(main.getObject("MonitorAgreementOk"));
            for (int s = 0; s < 80; s++)
            {
                for (int f = 0; f < 30; f++) EngineHost.Frame(0.7f);
                o.WriteLine($"ts={Time.timeScale} ready={main.ready} start={main.gameStart} day={main.day} h={main.hour} stories={main.storiesControllers?.Count} money={main.money} sleep={SleepController.sleep} mode={main.@object.sleepControllerComponent.mode} lastSave={main.lastSave} email={main.getObject("Email").GetComponent<EmailController>().getUnread()}");
            }
            o.WriteLine("save exists " + File.Exists(Application.persistentDataPath + "/game.save"));
        }
    }
}
