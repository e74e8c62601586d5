/*
 * Drives the in-race panel. Pointer events on the background steer the main player. A per-frame
 * callback, attached on show and removed on close, refreshes the speed, race clock, progress bar
 * with rank markers, and the n2 gauge from the game manager's state.
 */
using DG.Tweening;
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;

namespace RaceGame
{
    public class UI_FightMediator : UIMediator<UI_Fight>
    {
        /// <summary>
        /// The bar width in UI units, read once on first show; each marker is placed at progress
        /// times this width.
        /// </summary>
        private float _progressWidth;
        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Fight", _OnOpenUI, false);
            _RegistMsgObj("CLOSE_UI_Fight", _OnCloseUI, false);
        }

        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_FightData();
            }
            base._OnOpenUI(o);
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            MonoHelper.instance.AddAction(EActionType.Update, _OnUpdate);

            _ui.text_level.text = GlobalUnit.gameManager.roadManager.config.id.ToString();
        }

        protected override void _OnClosed()
        {
            base._OnClosed();

            MonoHelper.instance.RemoveAction(EActionType.Update, _OnUpdate);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();

            _ui.img_bg.onPointDrag = _OnDrag;
            _ui.img_bg.onPointDown = _OnPointDown;
            _ui.img_bg.onPointUp = _OnPointUp;

            _progressWidth = _ui.hprogress_progress.GetComponent<RectTransform>().sizeDelta.x;
        }

        private void _OnPointDown()
        {
            GlobalUnit.gameManager.mainPlayer.isPressed = true;
            // A press also sends a drag of 0 before any movement arrives.
            GlobalUnit.gameManager.mainPlayer.HandleDrag(0);
        }

        private void _OnPointUp()
        {
            GlobalUnit.gameManager.mainPlayer.isPressed = false;
        }

        private void _OnDrag(Vector2 delta)
        {
            // The horizontal move is divided by screen width and scaled by turnSpeed. On a 1080
            // wide screen, a 54 unit move with turnSpeed 2 gives 0.1.
            var ratio = delta.x / Screen.width * GlobalUnit.gameManager.mainPlayer.turnSpeed;
            GlobalUnit.gameManager.mainPlayer.HandleDrag(ratio);
        }

        private void _OnUpdate()
        {
            _UpdateSpeed();
            _UpdateTime();
            _UpdateProgress();
            _UpdateN2Progress(GlobalUnit.gameManager.mainPlayer.n2State.progress);
        }

        private void _UpdateProgress()
        {
            var player = GlobalUnit.gameManager.mainPlayer;
            var progress = player.moveInfo.moveDistance / GlobalUnit.gameManager.roadManager.totalLength;
            _ui.hprogress_progress.value = progress;

            // The leader gets one combined marker; otherwise two separate markers show the player
            // and the first entry of allPlayers.
            if (player.moveInfo.rankCount == 1)
            {
                _ui.img_self_chapion.gameObject.SetActiveEx(true);
                _ui.img_self.gameObject.SetActiveEx(false);
                _ui.img_chapion.gameObject.SetActiveEx(false);
                _ui.img_self_chapion.rectTransform.anchoredPosition3D = new Vector3(progress * _progressWidth, 40, 0);
            }
            else
            {
                _ui.img_self_chapion.gameObject.SetActiveEx(false);
                _ui.img_self.gameObject.SetActiveEx(true);
                _ui.img_chapion.gameObject.SetActiveEx(true);
                _ui.img_self.rectTransform.anchoredPosition3D = new Vector3(progress * _progressWidth, 40, 0);

                var championProgress = GlobalUnit.gameManager.allPlayers[0].moveInfo.moveDistance / GlobalUnit.gameManager.roadManager.totalLength;
                _ui.img_chapion.rectTransform.anchoredPosition3D = new Vector3(championProgress * _progressWidth, 40, 0);
            }

            _ui.text_rank.text = GlobalUnit.gameManager.mainPlayer.moveInfo.rankCount.ToString();
        }

        private void _UpdateSpeed()
        {
            // Game speed is converted by the configured factor and shown without decimals.
            _ui.text_speed_value.text = string.Format("{0:F0}", GlobalUnit.gameManager.mainPlayer.moveInfo.currentSpeed * GlobalUnit.gameConfig.carSpeedToRealSpeed);
        }

        private void _UpdateTime()
        {
            // Example: 75.437 seconds gives minutes 01, seconds 15 and hundredths
            // floor(0.437*100)=43, shown as 01:15:43.
            var min = Mathf.FloorToInt(GlobalUnit.gameManager.passTime / 60.0f);
            var minStr = min < 10 ? "0" + min : min.ToString();
            var second = Mathf.FloorToInt(GlobalUnit.gameManager.passTime % 60.0f);
            var secondStr = second < 10 ? "0" + second : second.ToString();
            var decimalSecond = Mathf.FloorToInt((GlobalUnit.gameManager.passTime - Mathf.FloorToInt(GlobalUnit.gameManager.passTime)) * 100);
            var decimalSecondStr = decimalSecond < 10 ? "0" + decimalSecond : decimalSecond.ToString();
            _ui.text_time.text = string.Format("{0}:{1}:{2}", minStr, secondStr, decimalSecondStr);
        }

        private void _UpdateN2Progress(float progress)
        {
            _ui.n2_progress.fillAmount = progress;
            // The highlight turns one full circle as progress goes from 0 to 1; the negative angle
            // makes it turn clockwise.
            _ui.img_guangdian.transform.rotation = Quaternion.Euler(0, 0, -progress * 360);
        }
    }
}
