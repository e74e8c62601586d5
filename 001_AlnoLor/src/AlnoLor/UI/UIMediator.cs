using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace AlnoLor.UI
{
    /// <summary>
    /// What UIManager needs of every mediator, whatever its view type.
    /// </summary>
    public abstract class UIMediatorBase
    {
        internal abstract BaseUGUI ui { get; }
        internal abstract bool isOpen { get; }
        internal abstract void _Init();
        internal abstract Task _Preload();
    }

    /// <summary>
    /// Drives one view. Open: the first time the prefab is loaded under the UI root (_OnLoaded),
    /// then every time Refresh, _OnFirstShowed (first time only), _OnShowed, the enter animation
    /// and _OnEnterAnimEnd. Close: the exit animation, the root hidden (kept for the next open),
    /// _OnClosed. Messages registered as temp are heard only while the view is open.
    /// </summary>
    public abstract class UIMediator<T> : UIMediatorBase where T : BaseUGUI, new()
    {
        protected T _ui;
        protected object _openParam;

        bool _isOpen;
        bool _firstShowed;
        bool _showAfterLoad;
        bool _closeAfterLoad;
        int _showCount;
        Task _loadTask;
        Task _closeTask = Task.CompletedTask;
        readonly List<KeyValuePair<string, Action<object>>> _tempMsgs = new List<KeyValuePair<string, Action<object>>>();

        internal override BaseUGUI ui
        {
            get { return _ui; }
        }

        internal override bool isOpen
        {
            get { return _isOpen; }
        }

        internal override void _Init()
        {
            _ui = new T();
            _OnRegistMsg();
        }

        protected abstract void _OnRegistMsg();

        protected virtual void _OnOpenUI(object o)
        {
            _openParam = o;
            _closeAfterLoad = false;
            _Open();
        }

        protected void _OnCloseUI(object o)
        {
            CloseUI();
        }

        protected virtual void _OnFirstShowed()
        {
        }

        protected virtual void _OnShowed()
        {
        }

        protected virtual void _OnClosed()
        {
        }

        void _Open()
        {
            if (!_closeTask.IsCompleted)
            {
                _OpenAfterClose();
            }
            else if (_ui.uiData.rootObj != null)
            {
                _Show();
            }
            else
            {
                _showAfterLoad = true;
                _Preload();
            }
        }

        // An open during the exit animation shows again once the view is closed.
        async void _OpenAfterClose()
        {
            await _closeTask;
            _Open();
        }

        internal override Task _Preload()
        {
            if (_loadTask == null || _loadTask.IsCompleted && _ui.uiData.rootObj == null)
            {
                _loadTask = _Load();
            }
            return _loadTask;
        }

        async Task _Load()
        {
            GameObject root = null;
            try
            {
                root = await LTRes.instance.LoadInstance(_ui.uiData.pkgName, UIRoot.instance.transform);
            }
            catch (Exception e)
            {
                LTDebug.LogException(e);
            }
            if (root == null)
            {
                LTDebug.LogError("界面{0}加载失败:{1}", _ui.uiData.uiName, _ui.uiData.pkgName);
                return;
            }
            try
            {
                root.SetActive(false);
                _ui._Loaded(root);
                if (_showAfterLoad)
                {
                    _showAfterLoad = false;
                    _Show();
                    // A close that came during the load closes right after it.
                    if (_closeAfterLoad)
                    {
                        _closeAfterLoad = false;
                        await _CloseNow();
                    }
                }
            }
            catch (Exception e)
            {
                LTDebug.LogException(e);
            }
        }

        void _Show()
        {
            _ui.uiData.rootObj.SetActive(true);
            if (!_isOpen)
            {
                _isOpen = true;
                foreach (var msg in _tempMsgs)
                {
                    LTEventCenter.Regist(msg.Key, msg.Value);
                }
            }
            _ui.Refresh();
            if (!_firstShowed)
            {
                _firstShowed = true;
                _OnFirstShowed();
            }
            // Enter first, so that a state the view plays on show (a hint's hand) stands.
            var anim = _ui.uiData.animData;
            anim.PlayAnim(anim.enterName);
            _ui._Showed();
            _OnShowed();
            _PlayEnter(++_showCount);
        }

        async void _PlayEnter(int showId)
        {
            var anim = _ui.uiData.animData;
            if (anim.enterTime > 0)
            {
                await Awaiters.Seconds(anim.enterTime);
            }
            if (_isOpen && showId == _showCount)
            {
                _ui._EnterAnimEnd();
            }
        }

        /// <summary>
        /// Done once the exit animation has played and the view is hidden; at once when it is not
        /// open.
        /// </summary>
        protected Task CloseUI()
        {
            if (_loadTask != null && !_loadTask.IsCompleted)
            {
                _closeAfterLoad = true;
                return _loadTask;
            }
            return _CloseNow();
        }

        Task _CloseNow()
        {
            if (_isOpen && _closeTask.IsCompleted)
            {
                _closeTask = _Close();
            }
            return _closeTask;
        }

        async Task _Close()
        {
            _isOpen = false;
            foreach (var msg in _tempMsgs)
            {
                LTEventCenter.Remove(msg.Key, msg.Value);
            }
            var anim = _ui.uiData.animData;
            anim.PlayAnim(anim.exitName);
            if (anim.exitTime > 0)
            {
                await Awaiters.Seconds(anim.exitTime);
            }
            try
            {
                _ui.uiData.rootObj.SetActive(false);
                _OnClosed();
            }
            catch (Exception e)
            {
                LTDebug.LogException(e);
            }
        }

        /// <summary>
        /// Heard for the mediator's whole life, or only while the view is open when isTemp.
        /// </summary>
        protected void _RegistMsgObj(string msgId, Action<object> onMsg, bool isTemp = false)
        {
            if (isTemp)
            {
                _tempMsgs.Add(new KeyValuePair<string, Action<object>>(msgId, onMsg));
                if (_isOpen)
                {
                    LTEventCenter.Regist(msgId, onMsg);
                }
            }
            else
            {
                LTEventCenter.Regist(msgId, onMsg);
            }
        }

        protected void _RegistMsg<TArg>(string msgId, Action<TArg> onMsg, bool isTemp = false)
        {
            _RegistMsgObj(msgId, o => onMsg(o == null ? default(TArg) : (TArg)o), isTemp);
        }

        protected void _RegistTempMsg(string msgId, Action onMsg)
        {
            _RegistMsgObj(msgId, o => onMsg(), true);
        }

        protected void _RegistTempMsg(string msgId, Action<int> onMsg)
        {
            _RegistMsg(msgId, onMsg, true);
        }

        protected void _RegistTempMsgObj(string msgId, Action<object> onMsg)
        {
            _RegistMsgObj(msgId, onMsg, true);
        }
    }
}
