/*
 * Runs the settings screen for the music and shake settings and the guide button. Each setting has
 * an off image and an on image, and exactly one of them is active to match its flag in gameData.
 * Clicking the off image turns the setting on, clicking the on image turns it off, and each click
 * re-syncs the pair. _UpdateSet syncs both pairs on every show. The close button saves all data,
 * and the guide button closes the screen and then starts a game.
 */
using System;
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using DG.Tweening;

namespace RaceGame
{
    /// <summary>
    /// 设置界面UI中介者
    /// </summary>
    public class UI_SetMediator : UIMediator<UI_Set>
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Set.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Set.CLOSE_ID, _OnCloseUI);// 关闭界面
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="o"></param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_SetData();
            }
            base._OnOpenUI(o);
        }

        /// <summary>
        /// 当界面开始显示时
        /// </summary>
        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            _ui.onClick_btn_close = _OnClickClose;
            // Each handler is named for the image that was clicked, not the state it leads to:
            // clicking the off image sets the flag to true.
            _ui.item_music.img_togle_off.onPointClick = _OnClickMusicOff;
            _ui.item_music.img_togle_on.onPointClick = _OnClickMusicOn;
            _ui.item_shake.img_togle_off.onPointClick = _OnClickShakeOff;
            _ui.item_shake.img_togle_on.onPointClick = _OnClickShakeOn;
            _ui.btn_guide.onPointClick = _OnClickGuide;
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            _UpdateSet();
        }

        private void _OnClickClose()
        {
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            // The toggle handlers only change gameData, so the settings are saved here on close.
            GlobalUnit.SaveAllData();
            base.CloseUI();
        }

        private async void _OnClickGuide()
        {
            // Awaiting the close makes ReadyStartGame run only after this screen has closed.
            await base.CloseUI();
            GlobalUnit.gameManager.ReadyStartGame(null, true);
        }

        private void _OnClickMusicOff()
        {
            // The flag is set first, and both images are then derived from it, so the two images
            // can never both be active.
            GlobalUnit.gameData.isMusicOn = true;
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _ui.item_music.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isMusicOn);
            _ui.item_music.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isMusicOn);
        }

        private void _OnClickMusicOn()
        {
            // Clicking the on image turns music off, which hides this image and shows the off
            // image.
            GlobalUnit.gameData.isMusicOn = false;
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _ui.item_music.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isMusicOn);
            _ui.item_music.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isMusicOn);
        }

        private void _OnClickShakeOff()
        {
            // Shake works the same way as music, using isShakeOn.
            GlobalUnit.gameData.isShakeOn = true;
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _ui.item_shake.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isShakeOn);
            _ui.item_shake.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isShakeOn);
        }

        private void _OnClickShakeOn()
        {
            GlobalUnit.gameData.isShakeOn = false;
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _ui.item_shake.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isShakeOn);
            _ui.item_shake.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isShakeOn);
        }

        /// <summary>
        /// This runs on every show, so the images always match the stored flags, including flags
        /// changed while the screen was hidden.
        /// </summary>
        private void _UpdateSet()
        {
            _ui.item_music.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isMusicOn);
            _ui.item_music.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isMusicOn);
            _ui.item_shake.img_togle_off.gameObject.SetActive(!GlobalUnit.gameData.isShakeOn);
            _ui.item_shake.img_togle_on.gameObject.SetActive(GlobalUnit.gameData.isShakeOn);
        }
    }
}
