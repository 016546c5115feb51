// The Cameras app (MonitorCamerasController): the grid of feeds, the enlarged and secondary feeds, the LEDs,
// night vision and the add-on purchase, buying cameras and a story's second camera, the level's camera limit,
// and the hover label of the enlarged feed. Played from a new game (MainScene) unless said otherwise.
using System;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class MonitorTests
    {
        readonly ITestOutputHelper o;
        public MonitorTests(ITestOutputHelper o) { this.o = o; }

        [Fact]
        public void HoverOverAnItemInTheEnlargedFeedShowsItsNameUntilThePointerLeaves()
        {
            StoryScene.Build();
            Scene.Obj("textCameraItem", typeof(TextMeshPro));
            StoryScene.Select(StoryScene.AddStory("story1"));
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);   // over the lamp

            EngineHost.Point(GameObject.Find("camsSelectedCam"));
            EngineHost.Frame();
            Assert.Equal("lamp", Scene.Text("textCameraItem"));

            EngineHost.Point(null);
            EngineHost.Frame();
            Assert.Equal("", Scene.Text("textCameraItem"));
        }
    }
}
