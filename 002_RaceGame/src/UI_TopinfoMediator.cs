/*
 * Drives the top bar that shows coin and diamond totals, and plays the collect animations that fly
 * icons into it. The handlers registered in _OnRegistMsg open and close the panel, refresh the
 * labels and start the animations. The animations rely on image pools and target positions that
 * _OnFirstShowed builds once, so no animation message may arrive before the panel has first been
 * shown. A burst reuses a fixed pool of ten icons, scattering them before flying them to the
 * counter, while a single diamond comes from a stack that can grow. Labels re-read the totals from
 * GlobalUnit.gameData rather than taking them from the message.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using AlnoLor;
using AlnoLor.UI;
using DG.Tweening;

namespace RaceGame
{
    public class UI_TopinfoMediator : UIMediator<UI_Topinfo>
    {
        /// <summary>
        /// Ten coin copies made in _OnFirstShowed and reused by every coin burst; this list never
        /// grows.
        /// </summary>
        List<Image> _animCoins;
        /// <summary>
        /// Ten diamond copies reused by every diamond burst, kept apart from _cacheDiamonds so
        /// bursts and single pickups never take the same images.
        /// </summary>
        List<Image> _animDiamonds;
        /// <summary>
        /// Anchored positions of the coin and diamond counter icons in _parentTrans space, used as
        /// flight targets; they are computed once, so they keep the layout the panel had at first
        /// show.
        /// </summary>
        Vector2 _coinPos;
        Vector2 _diamodPos;
        /// <summary>
        /// Panel root that holds every animated copy; all positions in this class are expressed in
        /// its space.
        /// </summary>
        RectTransform _parentTrans;

        /// <summary>
        /// Spare diamond images for single pickups, taken by _GetNewDiamond and put back by
        /// _ReturnDiamond.
        /// </summary>
        Stack<RectTransform> _cacheDiamonds;

        protected override void _OnRegistMsg()
        {
            _RegistMsgObj("OPEN_UI_Topinfo", _OnOpenUI);
            _RegistMsgObj("CLOSE_UI_Topinfo", _OnCloseUI);
            _RegistTempMsg("UPDATE_TOPINFO", _UpdateTopInfo);

            // COLLECT_COINS and COLLECT_DIAMONDS expect an object[] holding a start RectTransform
            // and an Action, while COLLECT_SINGLE_DIAMOND expects a boxed world-space Vector3.
            _RegistTempMsgObj("COLLECT_COINS", _ShowGenCoin);
            _RegistTempMsgObj("COLLECT_DIAMONDS", _ShowGenDiamond);
            _RegistTempMsgObj("COLLECT_SINGLE_DIAMOND", _ShowAddDiamond);
        }

        protected override void _OnOpenUI(object o)
        {
            // The empty data object is created only once, before the base open runs, so later
            // opens keep the same instance.
            if (_ui.referData == null)
            {
                _ui.referData = new UI_TopinfoData();
            }

            base._OnOpenUI(o);
        }

        protected override void _OnFirstShowed()
        {
            base._OnFirstShowed();
            _ui.onClick_btn_add_diamond = _OnClickAddDiamond;

            // The root rect and both target positions must exist before any animation runs, since
            // every animation reads them.
            _parentTrans = _ui.uiData.rootObj.GetComponent<RectTransform>();
            _coinPos = _ui.item_coin.img_coin.rectTransform.CalcVec2InCenter(_parentTrans);
            _diamodPos = _ui.item_diamond.img.rectTransform.CalcVec2InCenter(_parentTrans);

            _animCoins = new List<Image>();
            // Centre anchors make anchoredPosition measure from the parent's centre, the frame in
            // which the CalcVec2InCenter results are applied; each copy starts hidden.
            for (int i = 0; i < 10; i++)
            {
                var singleImg = GameObject.Instantiate<Image>(_ui.item_coin.img_coin, _parentTrans);
                singleImg.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                singleImg.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                singleImg.rectTransform.anchoredPosition = Vector2.zero;
                singleImg.gameObject.SetActive(false);
                _animCoins.Add(singleImg);
            }

            _animDiamonds = new List<Image>();
            for (int i = 0; i < 10; i++)
            {
                var singleImg = GameObject.Instantiate<Image>(_ui.item_diamond.img, _parentTrans);
                singleImg.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                singleImg.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                singleImg.rectTransform.anchoredPosition = Vector2.zero;
                singleImg.gameObject.SetActive(false);
                _animDiamonds.Add(singleImg);
            }

            _cacheDiamonds = new Stack<RectTransform>();
            for (int i = 0; i < 10; i++)
            {
                var single = GameObject.Instantiate<Image>(_ui.item_diamond.img, _parentTrans);
                single.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                single.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                single.rectTransform.anchoredPosition = Vector2.zero;
                single.gameObject.SetActive(false);
                _cacheDiamonds.Push(single.rectTransform);
            }
        }

        RectTransform _GetNewDiamond()
        {
            // Reuses a pooled image when one is free; otherwise it makes a new one, which
            // _ReturnDiamond later pushes onto the stack, so the pool grows to the largest number
            // of diamonds in flight at once.
            if (_cacheDiamonds.Count > 0)
            {
                return _cacheDiamonds.Pop();
            }
            var newImg = GameObject.Instantiate<Image>(_ui.item_diamond.img, _parentTrans);
            newImg.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            newImg.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            newImg.rectTransform.anchoredPosition = Vector2.zero;
            return newImg.rectTransform;
        }

        void _ReturnDiamond(RectTransform trans)
        {
            // Hides the image before pooling it, so idle copies are not visible.
            trans.gameObject.SetActive(false);
            _cacheDiamonds.Push(trans);
        }

        protected override void _OnShowed()
        {
            base._OnShowed();
            // Refreshes the labels on every show, so totals that changed while the panel was
            // hidden appear at once.
            _UpdateTopInfo();
        }

        void _OnClickAddDiamond()
        {
            LTEventCenter.SendNotify("OPEN_UI_AddDiamond");
        }

        void _UpdateTopInfo()
        {
            // Uses plain ToString, whereas the animated updates format their text through
            // GameUtils.GetCoinStr.
            _ui.item_coin.text_value.text = GlobalUnit.gameData.coinCount.ToString();
            _ui.item_diamond.text_value.text = GlobalUnit.gameData.diamondCount.ToString();
        }

        void _ShowAddDiamond(object enterObj)
        {
            // enterObj must be a boxed Vector3 world position; it is projected through the follow
            // camera's watchCam into _parentTrans space, and the cast throws on any other payload.
            Vector2 pos = ((Vector3)enterObj).CalcVec2InCenter(GlobalUnit.gameManager.followCamera.watchCam, _parentTrans);
            RectTransform newDiamod = _GetNewDiamond();
            newDiamod.gameObject.SetActive(true);
            newDiamod.anchoredPosition = pos;
            // The copy flies to the counter in 0.2 s; then it is pooled and the label tweens to
            // the current diamondCount over 0.2 s, alongside a scale pulse up to 1.1 in 0.1 s and
            // back to 1.0 in 0.2 s.
            DOTween.Sequence()
                .Append(newDiamod.DOAnchorPos(_diamodPos, 0.2f))
                .AppendCallback(() => {
                    _ReturnDiamond(newDiamod);
                    _ui.item_diamond.text_value.DOText(GameUtils.GetCoinStr(GlobalUnit.gameData.diamondCount), 0.2f);
                })
                .Append(_ui.item_diamond.rootTrans.transform.DOScale(1.1f, 0.1f))
                .Append(_ui.item_diamond.rootTrans.transform.DOScale(1.0f, 0.2f))
                .Play();
        }

        void _ShowGenDiamond(object enterTrans)
        {
            // enterTrans must be an object[] with the start RectTransform at index 0 and an
            // optional Action at index 1, called when the effect ends; a shorter array throws.
            object[] enter = enterTrans as object[];
            System.Action finishCB = enter[1] as System.Action;

            Vector2 pos = (enter[0] as RectTransform).CalcVec2InCenter(_parentTrans);
            // The scatter radius grows with screen width: at 1080 pixels it is 1080 * 200 / 750 =
            // 288, so each copy first moves to a random point up to 288 from the start on each
            // axis.
            float range = Screen.width * 200 / 750.0f;
            float timeBegin = 0.2f;
            float timeEnd = 0.5f;
            // All ten pooled copies restart from the start point; each eases out to its scatter
            // point in timeBegin, eases in to the counter in timeEnd, then hides.
            foreach (var singleImg in _animDiamonds)
            {
                singleImg.rectTransform.anchoredPosition = pos;
                singleImg.gameObject.SetActive(true);
                DOTween.Sequence()
                    .Append(singleImg.rectTransform.DOAnchorPos(new Vector2(UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range)) + pos, timeBegin).SetEase(Ease.OutQuad))
                    .Append(singleImg.rectTransform.DOAnchorPos(_diamodPos, timeEnd).SetEase(Ease.InQuad))
                    .AppendCallback(()=> {
                        singleImg.gameObject.SetActive(false);
                    })
                    .Play();
            }
            // Fires as the copies arrive (0.2 + 0.5 = 0.7 s) and reads diamondCount at that
            // moment, so the total must be updated by then for the label to show it.
            LTTimeManager.instance.AddTimer(timeBegin + timeEnd, () => {
                String str = GameUtils.GetCoinStr(GlobalUnit.gameData.diamondCount);
                _ui.item_diamond.text_value.DOText(str, 0.2f);

                DOTween.Sequence()
                    .Append(_ui.item_diamond.rootTrans.transform.DOScale(1.1f, 0.1f))
                    .Append(_ui.item_diamond.rootTrans.transform.DOScale(1.0f, 0.2f))
                    .Play();
            });
            // The callback waits a further 0.3 s, 1.0 s in all, which covers the counter's 0.3 s
            // scale pulse.
            LTTimeManager.instance.AddTimer(timeBegin + timeEnd + 0.3f, () => {
                finishCB?.Invoke();
            });
        }

        /// <summary>
        /// Same flow as _ShowGenDiamond, but it uses the coin pool, the coin counter target and
        /// coinCount.
        /// </summary>
        void _ShowGenCoin(object enterTrans)
        {
            object[] enter = enterTrans as object[];
            System.Action finishCB = enter[1] as System.Action;

            Vector2 pos = (enter[0] as RectTransform).CalcVec2InCenter(_parentTrans);
            float range = Screen.width * 200/ 750.0f;
            float timeBegin = 0.2f;
            float timeEnd = 0.5f;
            foreach (var singleImg in _animCoins)
            {
                singleImg.rectTransform.anchoredPosition = pos;
                singleImg.gameObject.SetActive(true);
                DOTween.Sequence()
                    .Append(singleImg.rectTransform.DOAnchorPos(new Vector2( UnityEngine.Random.Range(-range, range), UnityEngine.Random.Range(-range, range)) + pos, timeBegin).SetEase(Ease.OutQuad))
                    .Append(singleImg.rectTransform.DOAnchorPos(_coinPos, timeEnd).SetEase(Ease.InQuad))
                    .AppendCallback(()=> {
                        singleImg.gameObject.SetActive(false);
                    })
                    .Play();
            }
            LTTimeManager.instance.AddTimer(timeBegin + timeEnd, () => {
                string str = GameUtils.GetCoinStr(GlobalUnit.gameData.coinCount);
                _ui.item_coin.text_value.DOText(str, 0.2f);

                DOTween.Sequence()
                    .Append(_ui.item_coin.rootTrans.transform.DOScale(1.1f, 0.1f))
                    .Append(_ui.item_coin.rootTrans.transform.DOScale(1.0f, 0.2f))
                    .Play();
            });
            LTTimeManager.instance.AddTimer(timeBegin + timeEnd + 0.3f, () => {
                finishCB?.Invoke();
            });
        }
    }
}
