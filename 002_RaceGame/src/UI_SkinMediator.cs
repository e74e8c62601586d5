/*
 * Runs the skin shop. Opening sets the selection to the car in use and raises the camera. Clicks
 * are gated by _canClick, which is false for one second after each show and while a preview car
 * loads. Selecting an item previews it, Use equips and saves it, and Unlock buys it and then
 * equips it. Back first switches the main car back to the car in use if the selection differs,
 * then lowers the camera and closes.
 */
using System;
using AlnoLor.UI;
using AlnoLor;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using TableEntityCfg;

namespace RaceGame
{
    /// <summary>
    /// 皮肤界面UI中介者
    /// </summary>
    public class UI_SkinMediator : UIMediator<UI_Skin>
    {
        private int _enterUseCarIndex;
        /// <summary>
        /// This gate is checked at the start of every click handler and _UseSelectCar.
        /// </summary>
        private bool _canClick;
        /// <summary>
        /// 注册消息
        /// </summary>
        protected override void _OnRegistMsg()
        {
            // 界面消息
            _RegistMsgObj(UI_Skin.OPEN_ID, _OnOpenUI);// 打开界面
            _RegistMsgObj(UI_Skin.CLOSE_ID, _OnCloseUI);// 关闭界面
            // 内部消息
            _RegistTempMsg(EventIds.CLICK_SHOP_ITEM, _OnClickShopItem);
        }

        /// <summary>
        /// 打开界面
        /// </summary>
        /// <param name="o"></param>
        protected override void _OnOpenUI(object o)
        {
            if (_ui.referData == null)
            {
                _ui.referData = new UI_SkinData();
            }
            // Browsing starts from the car currently in use.
            _ui.referData.selectIndex = GlobalUnit.gameData.useCarIndex;
            this._enterUseCarIndex = GlobalUnit.gameData.useCarIndex;
            GlobalUnit.gameManager.displayCmp.SwitchUp();// 摄像机升起
            base._OnOpenUI(o);
        }

        /// <summary>
        /// 当界面开始显示时
        /// </summary>
        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            _ui.onClick_btn_back = _OnClickBack;
            _ui.onClick_btn_unlock = _OnClickUnlock;
            _ui.onClick_btn_use = _OnClickUse;
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            // The gate is reset on every show, and _SetClick reopens it after 1 second.
            _canClick = false;
            _ui.img_load_mask.gameObject.SetActive(false);
            _SetClick();
        }

        private async void _SetClick()
        {
            await Awaiters.Seconds(1);
            _canClick = true;
        }

        private async void _OnClickBack()
        {
            if (!_canClick)
            {
                return;
            }
            // Closing the gate first stops a second Back click from running while the car switch
            // is awaited.
            _canClick = false;
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            // For example, if car 2 is in use and the player previewed car 5 without using it, the
            // main car is switched back to car 2. If car 5 was used, useCarIndex is already 5 and
            // no switch happens.
            if (_ui.referData.selectIndex != GlobalUnit.gameData.useCarIndex)// 更换了皮肤
            {
                CarConfig car = GlobalUnit.carManager.GetCarByIndex(GlobalUnit.gameData.useCarIndex, 1);
                await GlobalUnit.gameManager.SwitchMainCar(car);
            }
            GlobalUnit.gameManager.displayCmp.SwitchDown();// 摄像机下降
            base.CloseUI();
        }

        private async void _OnClickShopItem(int index)
        {
            if (!_canClick)
            {
                return;
            }
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _ui.referData.selectIndex = index;
            _ui.Refresh();
            // The mask is shown and clicks are blocked until the preview car has finished loading,
            // then both are restored.
            _canClick = false;
            _ui.img_load_mask.gameObject.SetActive(true);
            await _ui.RefreshDisplayCar();
            _ui.img_load_mask.gameObject.SetActive(false);
            _canClick = true;
        }

        private void _OnClickUse()
        {
            if (!_canClick)
            {
                return;
            }
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            _UseSelectCar();
        }

        private void _UseSelectCar()
        {
            // This check is repeated because _OnClickUnlock also calls this method.
            if (!_canClick)
            {
                return;
            }
            // The selection becomes the car in use and is saved right away.
            GlobalUnit.gameData.useCarIndex = _ui.referData.selectIndex;
            GlobalUnit.SaveAllData();
            _ui.Refresh();
        }

        private void _OnClickUnlock()
        {
            if (!_canClick)
            {
                return;
            }
            GlobalUnit.audioManager.PlayOneShot(AudioDefine.click_btn);
            // Only a successful unlock shows a toast, updates the top info and equips the car; a
            // failed unlock does nothing here.
            if (GlobalUnit.carManager.UnlockCarByIndex(_ui.referData.selectIndex))
            {
                LTEventCenter.SendNotify(UI_Toast.OPEN_ID, "购买成功");
                LTEventCenter.SendNotify(EventIds.UPDATE_TOPINFO);
                _UseSelectCar();
            }
        }
    }
}
