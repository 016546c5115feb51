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
        public void Scratch()
        {
            Scene.Reset();
            var m = MainScene.NewGame();
            EngineHost.Click(main.getObject("desktopMonitorCameras"));
            EngineHost.Run(0.5f);
            o.WriteLine("app pos " + main.getObject("MonitorCameras").transform.position);
            var cell = main.getObject("camsContainerList").transform.GetChild(0).gameObject;
            EngineHost.Click(cell);
            o.WriteLine("selected " + main.selectedCamera?.name + " id=" + Scene.Text("camsSelectedCamId") + " pos=" + main.getObject("camsSelectedCam").transform.localPosition);
            EngineHost.Click(cell, 1);
            o.WriteLine("secondary " + main.getObject("camsSecondarySelectedCam").transform.localPosition + " id=" + Scene.Text("camsSecondarySelectedCamId"));
            EngineHost.Click(main.getObject("MonitorButtonsBuy"));
            o.WriteLine("buy total " + Scene.Text("camsRecordingsBuyCamerasTotalCamerasTotal"));
            EngineHost.Click(main.getObject("MonitorRightMenuOkButton"));
            o.WriteLine("popup " + main.getObject("MonitorLeftMenuPopup").activeSelf + " " + Scene.Text("MonitorLeftMenuPopupText") + " err=" + Scene.Text("MonitorLeftMenuPopupError"));
            EngineHost.Click(main.getObject("MonitorLeftMenuPopupOkButton"));
            o.WriteLine("money " + main.money + " total " + main.totalCameras + " cells " + main.getObject("camsContainerList").transform.childCount + " feedback " + Scene.Text("camsRecordingsBuyCamerasFeedback"));
            foreach (var n in new[]{"camsContainerList","camerasContainer","camerasContainerMesh","MonitorRightMenuLedsContainer","storiesContainer"}) Dump(main.getObject(n).transform, "");
        }

        void Dump(Transform t, string ind)
        {
            o.WriteLine(ind + t.name + " act=" + t.gameObject.activeSelf + " pos=" + t.localPosition + " sc=" + t.localScale + " [" + string.Join(",", t.gameObject.GetComponents<Component>().Select(c => c.GetType().Name + (c is TMP_Text tx ? "'" + tx.text + "'" : "") + (c is Behaviour b && !b.enabled ? "(off)" : ""))) + "]");
            for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), ind + "  ");
        }
    }
}
