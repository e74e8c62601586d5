/*
 * Tests the UI framework from message to screen: an OPEN message sent through LTEventCenter
 * reaches a mediator, which loads its view's prefab under UIRoot and runs the view's lifecycle
 * hooks. The test views and mediators add a word to a steps list in each hook, so the tests can
 * assert the exact order of calls. StartScene must run first in each test, because it resets the
 * frame loop, writes a cache PackConfig.bin and creates the loader, the root and the mediators in
 * that order. The tests advance frames by hand through StandInLoop and send clicks and drags
 * through StandInPointer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace RaceGame.Tests
{
    // The UI framework: mediators open views from their prefabs on messages; the host's start scene.
    public class UiFrameworkTests
    {
        /// <summary>
        /// Records each hook it sees and, once its prefab is loaded, looks up the controls that
        /// MainMediator wires up in _OnFirstShowed.
        /// </summary>
        class MainView : BaseUGUI
        {
            public List<string> steps = new List<string>();
            public Button btn_start;
            public LTPointHandler btn_set;
            public Image img_red;

            public MainView()
            {
                _uiData.uiName = "UI_TestMain";
                // This is one of the two asset paths that StartScene writes into the cache
                // PackConfig.bin.
                _uiData.pkgName = "Assets/_data/ui/ui_main.prefab";
            }
            protected override void _OnLoaded()
            {
                base._OnLoaded();
                steps.Add("loaded");
                // The lookups run in _OnLoaded, so the control fields stay null until the prefab's
                // root exists; a path with no match gives null, as the first test checks with
                // *btn_none.
                _uiSeeker = new UISeeker(_uiData.rootObj.transform);
                btn_start = _uiSeeker.SeekUI<Button>("*btn_start");
                btn_set = _uiSeeker.SeekUI<LTPointHandler>("*btn_set");
                img_red = _uiSeeker.SeekUI<Image>("*btn_mission/*img_red");
            }
            protected override void _OnRefresh() { steps.Add("refresh"); }
            protected override void _OnShowed() { steps.Add("viewShowed"); }
            protected override void _OnEnterAnimEnd() { steps.Add("enterEnd"); }
        }

        class MainMediator : UIMediator<MainView>
        {
            protected override void _OnRegistMsg()
            {
                _RegistMsgObj("OPEN_UI_TestMain", _OnOpenUI, false);
                _RegistMsgObj("CLOSE_UI_TestMain", _OnCloseUI);
            }
            protected override void _OnOpenUI(object o)
            {
                // The step is recorded before the base call, so open comes first even though the
                // base call starts the load.
                _ui.steps.Add("open");
                base._OnOpenUI(o);
            }
            protected override void _OnFirstShowed()
            {
                _ui.steps.Add("firstShowed");
                // Listeners are attached only on the first show; the reopen in the first test
                // shows no second firstShowed, so no duplicate click listener is added.
                _ui.btn_start.onClick.AddListener(() => _ui.steps.Add("click"));
                _ui.btn_set.onPointDrag = d => _ui.steps.Add("drag " + d.x + "," + d.y);
            }
            /// <summary>
            /// _openParam holds the object sent with the open message, so p1 and p2 show which open
            /// produced the step.
            /// </summary>
            protected override void _OnShowed() { _ui.steps.Add("showed " + _openParam); }
            protected override void _OnClosed() { _ui.steps.Add("closed"); }
        }

        class ToastView : BaseUGUI
        {
            public List<string> steps = new List<string>();
            public ToastView()
            {
                _uiData.uiName = "UI_TestToast";
                _uiData.pkgName = "Assets/_data/ui/ui_toast.prefab";
                _uiData.uiType = EUIType.PopUp;
            }
        }

        class ToastMediator : UIMediator<ToastView>
        {
            protected override void _OnRegistMsg()
            {
                _RegistMsgObj("OPEN_UI_TestToast", _OnOpenUI);
                _RegistMsgObj("CLOSE_UI_TestToast", _OnCloseUI);
                // The first test shows that TEST_TEMP is handled only while the toast is open:
                // temp 1, sent after a close, and temps 3 and 4, sent after the second close, add
                // nothing.
                _RegistTempMsg("TEST_TEMP", _OnTemp);
            }
            void _OnTemp(int n) { _ui.steps.Add("temp " + n); }
            protected override void _OnShowed() { _ui.steps.Add("showed"); }
            protected override void _OnClosed() { _ui.steps.Add("closed"); }
        }

        // A fresh stand-in world with a UIRoot, the loader on the shipped prefabs and every mediator made.
        static void StartScene()
        {
            StandInLoop.Reset();
            // Each call uses a new random save folder, so cache files from an earlier test never
            // carry over.
            string save = Path.Combine(Path.GetTempPath(), "rg-ui-" + Guid.NewGuid().ToString("N"));
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            // The two prefabs listed in a cache PackConfig.bin, whether or not the shipped one lists them.
            Directory.CreateDirectory(save + "/data/Android");
            // The braces are doubled because the template goes through string.Format; each entry
            // uses the same path for asset and bundle, with an empty md5 and a size of 0.
            string entry = "{{\"assetPath\":\"Assets/_data/ui/{0}\",\"bundlePath\":\"Assets/_data/ui/{0}\",\"md5\":\"\",\"size\":0}}";
            File.WriteAllText(save + "/data/Android/PackConfig.bin", "{\"version\":\"1.0.0\",\"packList\":["
                + string.Format(entry, "ui_main.prefab") + "," + string.Format(entry, "ui_toast.prefab") + "]}");
            // The loader is fully initialized before UIRoot and the mediators are made.
            LTRes.Init().Wait();
            LTRes.instance.Init().Wait();
            new GameObject("UIRoot").AddComponent<UIRoot>();
            // The mediators must exist before the tests send OPEN messages, which they do right
            // after StartScene.
            UIManager.instance.AutoRegistAllUIMediator();
            UIManager.instance.InitMediators();
        }

        static void RunUntil(Func<bool> done)
        {
            // Runs at most 120 frames and stops early once done holds; the assert then turns a
            // hang into a test failure.
            for (int i = 0; i < 120 && !done(); i++)
                StandInLoop.RunFrame();
            Assert.True(done());
        }

        [Fact]
        public void MessageOpensViewFromPrefabInOrderAndInputReachesHandlers()
        {
            StartScene();
            var view = UIManager.instance.Get<MainView>();
            LTEventCenter.SendNotify("OPEN_UI_TestMain", "p1");
            RunUntil(() => view.steps.Contains("showed p1"));
            Assert.Equal(new[] { "open", "loaded", "refresh", "firstShowed", "viewShowed", "showed p1" }, view.steps);
            Assert.Same(UIRoot.instance.transform, view.uiData.rootObj.transform.parent);
            // The prefab's exit time of 0.3 s sets the close timing below: the view is not yet
            // closed after 0.2 s, but it is hidden after 0.4 s.
            Assert.Equal(0.3f, view.uiData.animData.exitTime);
            Assert.False(view.img_red.gameObject.activeSelf);
            Assert.Null(new UISeeker(view.uiData.rootObj.transform).SeekUI<Button>("*btn_none"));
            Assert.Equal(new[] { "UI_TestMain" }, UIManager.instance.GetOpenUINames());
            RunUntil(() => view.steps.Contains("enterEnd"));

            view.steps.Clear();
            StandInPointer.Click(view.btn_start.gameObject);
            StandInPointer.Drag(view.btn_set.gameObject, new Vector2(5, -3));
            // Release ends the drag, so only the one drag callback with the 5,-3 delta is
            // expected.
            StandInPointer.Release(view.btn_set.gameObject);
            Assert.Equal(new[] { "click", "drag 5,-3" }, view.steps);

            // Hidden after the exit animation, kept for the next open: no second load or first show.
            LTEventCenter.SendNotify("CLOSE_UI_TestMain");
            StandInLoop.RunFor(0.2f);
            Assert.DoesNotContain("closed", view.steps);
            StandInLoop.RunFor(0.2f);
            Assert.False(view.uiData.rootObj.activeSelf);
            LTEventCenter.SendNotify("OPEN_UI_TestMain", "p2");
            // No frames run before this assert, because the view is already loaded; the reopen
            // happens at once and skips loaded and firstShowed.
            Assert.Equal(new[] { "click", "drag 5,-3", "closed", "open", "refresh", "viewShowed", "showed p2" }, view.steps);
            Assert.True(view.uiData.rootObj.activeSelf);
        }

        [Fact]
        public void CloseDuringLoadClosesAfterItAndTempMessageStopsOnClose()
        {
            StartScene();
            var view = UIManager.instance.Get<ToastView>();
            // Open and close arrive in the same frame, before the prefab has loaded; the close
            // waits for the load and then runs, so the steps are showed followed by closed.
            LTEventCenter.SendNotify("OPEN_UI_TestToast");
            LTEventCenter.SendNotify("CLOSE_UI_TestToast");
            LTEventCenter.SendNotify("TEST_TEMP", 1);
            RunUntil(() => view.steps.Contains("closed"));
            Assert.False(view.uiData.rootObj.activeSelf);

            LTEventCenter.SendNotify("OPEN_UI_TestToast");
            LTEventCenter.SendNotify("TEST_TEMP", 2);
            LTEventCenter.SendNotify("CLOSE_UI_TestToast");
            LTEventCenter.SendNotify("TEST_TEMP", 3);
            // RunFor(0.4f) lets the second close finish, so the temp 4 sent afterward is ignored.
            StandInLoop.RunFor(0.4f);
            LTEventCenter.SendNotify("TEST_TEMP", 4);
            Assert.Equal(new[] { "showed", "closed", "showed", "temp 2", "closed" }, view.steps);
        }

        [Fact]
        public void HostShowsStartSceneAndTakesCommands()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rg-host-" + Guid.NewGuid().ToString("N"));
            // The script gives one command per line; show prints the object tree to output, and
            // the log collects messages such as the one for a click on a path with no object.
            var (output, log) = HostProcess.Run(dir, "wait 0.02\nclick *nothing\nshow\n");
            // The tree is indented two spaces per level and shows the logo's progress bar with a
            // fill of 0.
            Assert.Contains("UIRoot\n  ui_logo\n    progress_load\n      fill fill=0\n", output);
            Assert.Contains("no active UI object nothing", log);
        }
    }
}
