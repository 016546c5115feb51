using System;
using System.Collections;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NewGameTests
    {
        [Fact]
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.Build();
            for (int i = 0; i < 600; i++) EngineHost.Frame();
        }
    }
}
