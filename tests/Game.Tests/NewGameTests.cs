using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>New game: main.Start, ownStart, the first-day intro and agreement, initFromScratch, the Cameras install.</summary>
    public class NewGameTests
    {
        [Fact]
        public void NewGame_AgreementAccepted_IntroInstallsCamerasAndStartsTheDay()
        {
            Scene.Reset();
            MainScene.Build();
            EngineHost.Frame();  // main.Start, then the first Update runs ownStart
            Assert.Equal("Agreement, page 1: you will watch the cameras.", Scene.Text("MonitorAgreementText"));

            EngineHost.Run(3.5f);  // the intro fades out to the agreement
            for (int i = 0; i < 3; i++) EngineHost.Click(main.getObject("MonitorAgreementNext"));
            EngineHost.Click(main.getObject("MonitorAgreementAcept"));
            Assert.Equal("Agreement, page 4: you have accepted the agreement.", Scene.Text("MonitorAgreementText"));
            EngineHost.Click(main.getObject("MonitorAgreementOk"));
            EngineHost.Run(9.5f);  // install animation (initFromScratch runs under it), then the install bar
            Assert.Equal("Installing...", Scene.Text("installingAppText"));
            EngineHost.Run(3);

            var cameras = main.getObject("desktopMonitorCameras");
            Assert.True(((installAppInterface)cameras.GetComponent(typeof(installAppInterface))).appInstalled);
            Assert.True(cameras.GetComponent<SpriteRenderer>().enabled);
            Assert.False(main.getObject("firstdayContainer").activeSelf);
            Assert.True(main.gameStart);
            Assert.Equal("$100", Scene.Text("moneyText"));
            Assert.NotNull(main.@object.getStory("empty"));
            Assert.NotNull(main.@object.getStory("story1"));                   // path 0's first camera
            Assert.True(main.getObject("chatMyImage2").activeSelf);             // the default profile
            Assert.False(main.getObject("chatMyImage1").activeSelf);
            Assert.Equal(3, main.getObject("worksList").transform.childCount);  // path 0 gives flyers, filled up to 3
            Assert.StartsWith("09:", Scene.Text("clock"));
        }

        [Fact]
        public void GetResourceFile_ModsPathWithoutTheFile_ReadsTheGameFile()
        {
            Scene.Reset();
            PlayerPrefs.SetString("modsPath", Path.Combine(Path.GetTempPath(), "no-mods-here"));
            var text = main.getResourceFile("genericConfig.json");
            Assert.Equal(File.ReadAllText(Path.Combine(Scene.Root, "Assets/Resources/genericConfig.json")), text);
        }
    }
}
