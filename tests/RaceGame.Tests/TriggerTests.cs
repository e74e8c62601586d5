using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace RaceGame.Tests
{
    // The stand-in's trigger messages between box colliders, run by the frame loop.
    public class TriggerTests
    {
        class Log : MonoBehaviour
        {
            public List<string> log = new List<string>();
            void OnTriggerEnter(Collider other) { log.Add("enter " + other.name); }
            void OnTriggerExit(Collider other) { log.Add("exit " + other.name); }
        }

        static BoxCollider _Box(string name, Vector3 pos, bool body, bool trigger, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = pos;
            go.AddComponent<Log>();
            if (body)
                go.AddComponent<Rigidbody>();
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = trigger;
            return box;
        }

        static List<string> _Log(Component c) { return c.GetComponent<Log>().log; }

        static void _Frames(int n)
        {
            for (; n > 0; n--)
                StandInLoop.RunFrame();
        }

        [Fact]
        public void EnterOnceOnOverlapThenExitWhenApart()
        {
            StandInLoop.Reset();
            var car = _Box("car", Vector3.zero, true, false);
            var item = _Box("item", new Vector3(0.8f, 0, 0), false, true);
            _Frames(3);
            Assert.Equal(new[] { "enter item" }, _Log(car));
            Assert.Equal(new[] { "enter car" }, _Log(item));
            item.transform.position = new Vector3(3, 0, 0);
            _Frames(2);
            Assert.Equal(new[] { "enter item", "exit item" }, _Log(car));
            Assert.Equal(new[] { "enter car", "exit car" }, _Log(item));
            // The closest point on the world bounds.
            Assert.Equal(new Vector3(2.5f, 0.2f, 0), item.ClosestPointOnBounds(new Vector3(0, 0.2f, 0)));
        }

        [Fact]
        public void ExitWhenTheOtherIsDisabledDeactivatedOrDestroyed()
        {
            StandInLoop.Reset();
            var car = _Box("car", Vector3.zero, true, true);
            var a = _Box("a", new Vector3(0, 0, 0.5f), false, true);
            var b = _Box("b", new Vector3(0, 0, -0.5f), false, false);
            var c = _Box("c", new Vector3(0.5f, 0, 0), false, true);
            _Frames(1);
            Assert.Equal(new[] { "enter a", "enter b", "enter c" }, _Log(car));
            a.enabled = false;
            b.gameObject.SetActive(false);
            Object.Destroy(c.gameObject);
            _Frames(2);
            Assert.Equal(new[] { "enter a", "enter b", "enter c", "exit a", "exit b", "exit c" }, _Log(car));
            Assert.Equal(new[] { "enter car", "exit car" }, _Log(a));
            // Enabled again while still inside: a new pair.
            a.enabled = true;
            _Frames(1);
            Assert.Equal("enter a", _Log(car)[6]);
        }

        [Fact]
        public void NoMessageWithoutRigidbodyOrTrigger()
        {
            StandInLoop.Reset();
            var x = _Box("x", Vector3.zero, false, true);
            var y = _Box("y", new Vector3(0.5f, 0, 0), false, true);
            var car = _Box("car", new Vector3(0, 0.5f, 0), true, false);
            var wall = _Box("wall", new Vector3(0, -0.5f, 0), false, false);
            _Frames(2);
            // x and y are static; car and wall are both solid: only the car's pairs with x and y count.
            Assert.Equal(new[] { "enter car" }, _Log(x));
            Assert.Equal(new[] { "enter car" }, _Log(y));
            Assert.Empty(_Log(wall));
            Assert.Equal(new[] { "enter x", "enter y" }, _Log(car));
        }

        [Fact]
        public void RotatedScaledBoxOverlapsOnlyInItsWorldPose()
        {
            StandInLoop.Reset();
            // The car's rigidbody sits on its root: the root hears its child collider's triggers too.
            var root = new GameObject("car_root");
            root.AddComponent<Rigidbody>();
            root.AddComponent<Log>();
            root.transform.position = new Vector3(1.1f, 0, 1.1f);
            var car = _Box("car", Vector3.zero, false, false, root.transform);
            // A thin bar 3 long in world (1.5 local, parent scaled 2), turned 45 degrees: its world
            // axis-aligned bounds cover the car, the bar itself passes beside it.
            var pivot = new GameObject("pivot");
            pivot.transform.localScale = new Vector3(2, 2, 2);
            pivot.transform.rotation = Quaternion.Euler(0, 45, 0);
            var bar = _Box("bar", Vector3.zero, false, true, pivot.transform);
            bar.size = new Vector3(1.5f, 0.1f, 0.1f);
            _Frames(2);
            Assert.Empty(_Log(car));
            Assert.Empty(_Log(bar));
            pivot.transform.rotation = Quaternion.Euler(0, -45, 0);
            _Frames(1);
            Assert.Equal(new[] { "enter bar" }, _Log(car));
            Assert.Equal(new[] { "enter bar" }, _Log(root.transform));
            Assert.Equal(new[] { "enter car" }, _Log(bar));
        }
    }
}
