using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace RaceGame.Tests
{
    // The UI stand-in rules the jobs rest on: sequences (UI juice, level text), pointer routing (race input, buttons).
    public class UiStandInTests
    {
        class Pad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler
        {
            public List<string> log = new List<string>();
            public void OnPointerDown(PointerEventData e) { log.Add("down"); }
            public void OnPointerUp(PointerEventData e) { log.Add("up"); }
            public void OnPointerClick(PointerEventData e) { log.Add("click"); }
            public void OnDrag(PointerEventData e) { log.Add("drag " + e.delta.x + "," + e.delta.y); }
        }

        [Fact]
        public void SequencePlaysByItselfAndFiresCallbacksInOrderAtTheirTimes()
        {
            StandInLoop.Reset();
            var t = new GameObject("text").transform;
            var log = new List<string>();
            // As GameManager._ChangeText: no Play(); the callback sits inside the first tween.
            DOTween.Sequence().Append(t.DOScale(1.5f, 0.25f))
                .InsertCallback(0.18f, () => log.Add("mid " + Time.time.ToString("F3")))
                .Append(t.DOScale(1f, 0.25f))
                .AppendCallback(() => log.Add("end " + Time.time.ToString("F3") + " " + t.localScale.x));
            StandInLoop.RunFor(0.1f);
            Assert.Empty(log);
            Assert.InRange(t.localScale.x, 1.1f, 1.49f);
            StandInLoop.RunFor(0.15f);
            Assert.Equal(new[] { "mid 0.183" }, log);
            Assert.Equal(1.5f, t.localScale.x, 4);
            StandInLoop.RunFor(0.5f);
            Assert.Equal(new[] { "mid 0.183", "end 0.500 1" }, log);
        }

        [Fact]
        public void TweenWhoseTargetIsDestroyedIsKilledAndItsSequenceStops()
        {
            StandInLoop.Reset();
            var text = new GameObject("text_value").AddComponent<Text>();
            bool returned = false;
            DOTween.Sequence().Append(text.DOText("12345", 0.2f))
                .AppendCallback(() => returned = true).Play();
            StandInLoop.RunFor(0.1f);
            Assert.Equal("123", text.text); // half the time, eased by the default OutQuad
            Object.Destroy(text.gameObject);
            StandInLoop.RunFor(0.5f);
            Assert.False(returned);
        }

        [Fact]
        public void PointerEventsReachTheHandlerAboveTheObjectPressed()
        {
            StandInLoop.Reset();
            var pad = new GameObject("img_bg").AddComponent<Pad>();
            var child = new GameObject("label");
            child.AddComponent<Text>();
            child.transform.SetParent(pad.transform);
            var other = new GameObject("other").AddComponent<Pad>();

            StandInPointer.Press(child);
            StandInPointer.Drag(child, new Vector2(30, 0));
            StandInPointer.Drag(child, new Vector2(-5, 2));
            StandInPointer.Release(child);
            Assert.Equal(new[] { "down", "drag 30,0", "drag -5,2", "up", "click" }, pad.log);
            Assert.Empty(other.log);

            // Released over another object: up, but no click.
            pad.log.Clear();
            StandInPointer.Press(pad.gameObject);
            StandInPointer.Release(other.gameObject);
            Assert.Equal(new[] { "down", "up" }, pad.log);
        }

        [Fact]
        public void ClickFiresButtonOnClickOnlyWhenInteractable()
        {
            StandInLoop.Reset();
            var btn = new GameObject("btn_start").AddComponent<Button>();
            var icon = new GameObject("icon").AddComponent<Image>();
            icon.transform.SetParent(btn.transform);
            var parent = new GameObject("panel").AddComponent<Pad>();
            btn.transform.SetParent(parent.transform);
            int clicks = 0;
            btn.onClick.AddListener(() => clicks++);

            StandInPointer.Click(icon.gameObject);
            Assert.Equal(1, clicks);
            Assert.Empty(parent.log);
            btn.interactable = false;
            StandInPointer.Click(btn.gameObject);
            btn.interactable = true;
            btn.gameObject.SetActive(false);
            StandInPointer.Click(btn.gameObject);
            Assert.Equal(1, clicks);
        }
    }
}
