using System;
using System.IO;
using System.Reflection;
using AlnoLor;
using AlnoLor.UI;
using Tayx.Graphy.CustomizationScene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace RaceGame.Tests
{
    // The framework pieces the race does not use: toggles, sticks, pool, anim data, F2, Graphy sliders.
    public class FrameworkRestTests
    {
        /// <summary>
        /// Resets the loop, then gives a new save folder so no file from another test can be found.
        /// </summary>
        static string NewSave()
        {
            StandInLoop.Reset();
            // The "N" format writes the Guid as 32 hex digits with no hyphens, so each call gets a
            // separate folder name.
            string save = Path.Combine(Path.GetTempPath(), "rg-fw-" + Guid.NewGuid().ToString("N"));
            Application.SetPaths(Path.Combine(AppContext.BaseDirectory, "Assets"), save);
            return save;
        }

        static void Set(object target, string field, object value)
        {
            // Finds instance fields of any visibility on the object's own type; a field name that
            // does not exist makes GetField return null, and the SetValue call then throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        /// <summary>
        /// The width is used for both axes, so the rect is square; with a null parent it stays at
        /// the root, and passing false keeps its local values when it is parented.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, float width)
        {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(width, width);
            return rt;
        }

        static string Selected(LTToggleBtn[] btns)
        {
            // One character per button in array order, for example "110" when the first two are
            // selected and the third is not.
            return string.Concat(Array.ConvertAll(btns, b => b.isSelected ? "1" : "0"));
        }

        [Fact]
        public void ToggleGroupKeepsSingleOrMultipleChoiceAndTheNoneRule()
        {
            // The two halves of each expected string are the states after both clicks and after
            // both unselects; for single-select without none, button 1 replaces 0 ("010") and then
            // stays selected ("010"), while multi-select without none keeps both ("110") and then
            // keeps only button 0 ("100").
            foreach (var (single, allowNone, expected) in new[] { (true, false, "010 010"), (true, true, "010 000"), (false, false, "110 100") })
            {
                StandInLoop.Reset();
                var root = new GameObject("group");
                // The root stays inactive while components are added, so no button wakes before
                // its toggleGroup is set.
                root.SetActive(false);
                var group = root.AddComponent<LTToggleGroup>();
                group.isSingleSelect = single;
                group.allowNoSelect = allowNone;
                var btns = new LTToggleBtn[3];
                for (int i = 0; i < 3; i++)
                {
                    btns[i] = Rect("btn" + i, root.transform, 10).gameObject.AddComponent<LTToggleBtn>();
                    btns[i].toggleGroup = group;
                }
                root.SetActive(true); // the group wakes first and the buttons register
                StandInPointer.Click(btns[0].gameObject);
                StandInPointer.Click(btns[1].gameObject);
                string afterTwo = Selected(btns);
                // Unselect both in turn: the last selected one stays unless none is allowed.
                StandInPointer.Click(btns[1].gameObject);
                // The second unselect goes through SimulateClick rather than a pointer event.
                btns[0].SimulateClick(false);
                Assert.Equal(expected, afterTwo + " " + Selected(btns));
            }
        }

        [Fact]
        public void JoySticksReportClampedOffsetAndYawFromADrag()
        {
            StandInLoop.Reset();
            // A camera at the distance where one screen pixel is one unit on the z = 0 plane.
            var cam = new GameObject("cam").AddComponent<Camera>();
            // Math.PI / 6 is 30 degrees, half of a 60-degree vertical view, so at a distance of (H
            // / 2) / tan(30°) the visible half-height on the z = 0 plane is H / 2 units.
            cam.transform.position = new Vector3(0, 0, -Screen.height / 2f / (float)Math.Tan(Math.PI / 6));
            new GameObject("UIRoot").AddComponent<UIRoot>().uiCamera = cam;

            var area = Rect("stick", null, 200);
            // Each stick's area is inactive while its component is added, so center is assigned
            // before the component wakes.
            area.gameObject.SetActive(false);
            var stick = area.gameObject.AddComponent<LTJoyStick>();
            stick.center = Rect("center", area, 80);
            area.gameObject.SetActive(true);
            var moveArea = Rect("move", null, 400);
            var bg = Rect("bg", moveArea, 200);
            bg.anchoredPosition = new Vector2(-100, -300);
            moveArea.gameObject.SetActive(false);
            var move = moveArea.gameObject.AddComponent<LTMoveJoyStick>();
            move.bg = bg;
            move.center = Rect("center", bg, 80);
            moveArea.gameObject.SetActive(true);
            var canvas = Rect("canvas", null, 0);
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            var floatArea = Rect("float", canvas, 300);
            floatArea.anchoredPosition = new Vector2(100, -200);
            floatArea.gameObject.SetActive(false);
            var floating = floatArea.gameObject.AddComponent<LTJoyStick>();
            floating.isFixed = false;
            floating.center = Rect("center", floatArea, 100);
            floatArea.gameObject.SetActive(true);
            // Runs one frame after all three sticks are active and before any pointer input.
            StandInLoop.RunFrame();

            var reported = new Vector2(1, 1);
            stick.onDrag = v => reported = v;
            StandInPointer.Drag(area.gameObject, new Vector2(90, 0)); // the finger starts at the centre
            Assert.Equal(60f, reported.x, 3); // radius (200 - 80) / 2
            // Yaw is measured from +y toward +x: the offset (60, 0) gives atan2(60, 0) = 90
            // degrees.
            Assert.Equal(90f, stick.yaw, 3);
            // Drags add up from the press point: 90 - 120 = -30 across and 40 up, a length of 50,
            // which is inside the radius of 60 and so is not clamped; atan2(-30, 40) gives a yaw
            // of -36.87.
            StandInPointer.Drag(area.gameObject, new Vector2(-120, 40));
            Assert.Equal(-30f, stick.currentVec.x, 3);
            Assert.Equal(40f, stick.currentVec.y, 3);
            Assert.Equal(-36.87f, stick.yaw, 2);
            StandInPointer.Release(area.gameObject);
            Assert.False(stick.isPressed);
            // Letting go reports a zero vector, replacing the last drag value.
            Assert.Equal(Vector2.zero, reported);

            StandInPointer.Press(moveArea.gameObject);
            Assert.Equal(0f, bg.anchoredPosition.magnitude, 3); // the background jumps under the finger
            StandInPointer.Drag(moveArea.gameObject, new Vector2(0, -90));
            // The move stick's radius is also (200 - 80) / 2 = 60, so a 90-pixel drag down is
            // clamped to -60.
            Assert.Equal(-60f, move.currentVec.y, 3);
            // A vector straight down can give a yaw of 180 or -180, so only its size is checked.
            Assert.Equal(180f, Math.Abs(move.yaw), 3);
            StandInPointer.Release(moveArea.gameObject);
            // On release the background goes back to the position it had before the press.
            Assert.Equal(new Vector2(-100, -300), bg.anchoredPosition);

            // A floating stick comes under the finger (the screen's centre), then reports the drag from there.
            floating.onDrag = v => reported = v;
            StandInPointer.Press(floatArea.gameObject);
            StandInPointer.Drag(floatArea.gameObject, new Vector2(30, 0));
            // The floating stick's radius is (300 - 100) / 2 = 100, so a 30-pixel drag is reported
            // unclamped.
            Assert.Equal(30f, reported.x, 3);
            Assert.Equal(0f, reported.y, 3);
            Assert.Equal(90f, floating.yaw, 3);
            StandInPointer.Release(floatArea.gameObject);
            // On a canvas scaled by half, as a canvas scaler does, it comes under the finger too: 30 pixels are 60 units.
            canvas.localScale = new Vector3(0.5f, 0.5f, 1);
            // Doubling the size at half scale keeps the canvas covering the whole screen.
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height) * 2;
            StandInPointer.Drag(floatArea.gameObject, new Vector2(30, 0));
            Assert.Equal(new Vector2(60, 0), reported);
            StandInPointer.Release(floatArea.gameObject);
        }

        [Fact]
        public void PoolGivesBackAReturnedObjectBeforeMakingNewOnes()
        {
            StandInLoop.Reset();
            // A pool named "bullet" built from a sample object; the test does not rely on the
            // third argument.
            var pool = new AlnoLorObjPollData("bullet", new GameObject("sample"), 1);
            var a = pool.Get();
            // A pooled object comes out inactive and parented under the pool's shared parent.
            Assert.False(a.activeSelf);
            Assert.Same(AlnoLorObjPool.instance.poolParent.transform, a.transform.parent);
            a.SetActive(true);
            a.transform.SetParent(null);
            pool.Return(a);
            // Return puts the object back under the pool parent even after it was moved to the
            // root.
            Assert.Same(AlnoLorObjPool.instance.poolParent.transform, a.transform.parent);
            Assert.Same(a, pool.Get());
            var b = pool.Get();
            Assert.NotSame(a, b);
            // A newly made object takes the pool's name, not the sample's name.
            Assert.Equal("bullet", b.name);
        }

        [Fact]
        public void AnimDataLoadsThroughTheLoaderAndPlaysFromTheStartPose()
        {
            // The cache folder the loader reads is the save folder plus "/data/Android/".
            string save = NewSave(), dir = save + "/data/Android/", anim = "Assets/_data/anim/";
            Directory.CreateDirectory(dir + anim);
            File.WriteAllText(dir + anim + "_animList.json", "[\"hop\"]");
            // The file is named "hop", but the data inside names the animation "jump", runs for 2
            // seconds and loops; it has position keys from the origin to (0, 4, 10) and yaw keys
            // from 0 to 90.
            File.WriteAllText(dir + anim + "hop.asset", "{\"type\":\"AlnoLor.LTAnimData\",\"animName\":\"jump\",\"length\":2,\"isLoop\":true,"
                + "\"positionCurve\":{\"_keyList\":[0,2],\"_posList\":[[0,0,0],[0,4,10]]},"
                + "\"rotationCurve\":{\"_keyList\":[0,2],\"_rotList\":[[0,0,0],[0,90,0]]}}");
            // A template pack entry whose asset path and bundle path are the same file.
            string entry = "{{\"assetPath\":\"{0}\",\"bundlePath\":\"{0}\",\"md5\":\"\",\"size\":0}}";
            File.WriteAllText(dir + "PackConfig.bin", "{\"version\":\"1.0.0\",\"packList\":["
                + string.Format(entry, anim + "_animList.json") + "," + string.Format(entry, anim + "hop.asset") + "]}");
            LTRes.Init().Wait();
            // The static Init and the instance Init are both awaited, in this order, before
            // anything is loaded.
            LTRes.instance.Init().Wait();

            bool loaded = false;
            LTAnimDataManager.instance.LoadAllAnimData(anim, () => loaded = true);
            // Runs up to 60 frames, stopping as soon as the load callback fires.
            for (int i = 0; i < 60 && !loaded; i++)
                StandInLoop.RunFrame();
            Assert.True(loaded);
            Assert.Throws<Exception>(() => LTAnimDataManager.instance.GetAnimData("hop")); // keyed by animName

            var run = new LTRuntimeAnimData();
            // Starts the animation at (1, 0, 0) facing yaw 90.
            run.Reset("jump", new Vector3(1, 0, 0), Quaternion.Euler(0, 90, 0));
            // Halfway the offset (0, 2, 5) turns with the start rotation; time 3 loops back to 1.
            foreach (float t in new[] { 1f, 3f })
            {
                var p = run.GetPosition(t);
                // Worked example: at t = 1 the curve gives (0, 2, 5); turning that by yaw 90 gives
                // (5, 2, 0), and adding the start position gives (6, 2, 0). The yaw is 90 + 45 =
                // 135.
                Assert.Equal(6f, p.x, 3);
                Assert.Equal(2f, p.y, 3);
                Assert.Equal(0f, p.z, 3);
                Assert.Equal(135f, run.GetRotation(t).eulerAngles.y, 2);
            }
            // A hint at the last key, past the end: the end pose.
            var data = LTAnimDataManager.instance.GetAnimData("jump");
            Assert.Equal(new Vector3(0, 4, 10), data.positionCurve.Evaluate(3f, 1));
            Assert.Equal(90f, data.rotationCurve.Evaluate(3f, 1).eulerAngles.y, 2);
        }

        [Fact]
        public void F2WritesAScreenshotFileForOneFrame()
        {
            string save = NewSave();
            // Only the key listener is created; the screenshot must come from it.
            new GameObject("keys").AddComponent<Game.ExtKeyListener>();
            Input.SetKeyDown(KeyCode.F2);
            StandInLoop.RunFrame();
            // Two frames pass between the key press and the check for the file.
            StandInLoop.RunFrame();
            // Exactly one file in the save folder may match the screenshot name pattern.
            var shot = Assert.Single(Directory.GetFiles(save, "*_screenshot.png"));
            var bytes = File.ReadAllBytes(shot);
            // The first four bytes must be the start of the PNG file signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes[..4]);
        }

        [Fact]
        public void GraphySliderScriptsSnapTheValueAndShowIt()
        {
            StandInLoop.Reset();
            var go = new GameObject("slider");
            // The object stays inactive while the private m_slider fields are set by reflection,
            // so the scripts wake with their sliders in place.
            go.SetActive(false);
            var slider = go.AddComponent<Slider>();
            slider.maxValue = 10000;
            var text = go.AddComponent<UpdateTextWithSliderValue>();
            Set(text, "m_slider", slider);
            Set(go.AddComponent<ForceSliderToPowerOf2>(), "m_slider", slider);
            var other = new GameObject("other").AddComponent<Slider>();
            other.maxValue = 1000;
            // The multiple-of-3 script sits on the same object but is wired to the other slider.
            var third = go.AddComponent<ForceSliderToMultipleOf3>();
            Set(third, "m_slider", other);
            go.SetActive(true);
            StandInLoop.RunFrame();

            slider.value = 700;
            // 700 lies between 512 and 1024 and is closer to 512 (188 away against 324).
            Assert.Equal(512f, slider.value);
            Assert.Equal("512", go.GetComponent<Text>().text);
            slider.value = 384; // a tie keeps the lower one
            // 384 is 128 from both 256 and 512.
            Assert.Equal(256f, slider.value);
            other.value = 100.5f;
            // 100.5 is 1.5 from both 99 and 102, and here it moves up to 102.
            Assert.Equal(102f, other.value);
            other.value = 301.5f; // from 300 up only truncated
            Assert.Equal(301f, other.value);
        }
    }
}
