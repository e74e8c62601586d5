/*
 * Boots the game from the first scene: it initializes the resource loader, optionally checks for
 * and downloads resource updates with the user's consent, then runs a fixed chain of startup
 * steps. The update step needs an LTUpdateComponent on the same GameObject with enableUpdate set;
 * without one, startup goes straight to _InitAll. After _InitAll the chain loads configs, preloads
 * UI and starts the game, each step calling the next, with virtual hooks that subclasses override
 * to add their own work. UIRoot must exist in the scene, and UILogo too when an update is checked.
 */
using System.Threading.Tasks;

namespace AlnoLor
{
    using System;
    using System.Collections.Generic;
    using Res;
    using UI;
    using UnityEngine;

    public class LTStart : MonoBehaviour
    {
        public bool _loadInEditor = false;
        List<LTABMD5> _needUpdate;
        /// <summary>
        /// DontDestroyOnLoad keeps this object, and the update component it carries, alive across
        /// scene loads.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        /// <summary>
        /// Without UIRoot nothing starts, not even the resource loader.
        /// </summary>
        private async void Start()
        {
            if (UIRoot.instance == null)
            {
                Debug.LogError("UIRoot尚未初始化,请确保初始场景有UIRoot");
                return;
            }
            LTRes.loadInEditor = _loadInEditor;
			await LTRes.Init();
            if (!_CheckUpdateCmp())
            {
                LTDebug.Log("无更新组件,直接初始化游戏");
                _InitAll();
                return;
            }
            
            UILogo.instance.progress_load.progress = 0;
            UILogo.instance.text_load.text = "检测更新中...";
            LTDebug.Log("开始检查是否需要更新");
            // Null here means no update: no component, an unchanged version, or no differing
            // files.
            _needUpdate = await _CheckUpdate();

            if (_needUpdate != null)
            {
                UILogo.instance.progress_load.progress = 0;
                UILogo.instance.text_load.text = "检查到需要更新,正在等待用户确认";
                // Sizes are shown in kb, switching to mb with two decimals above 1024; for example
                // 1536 becomes 1.50mb while 1024 stays 1024kb. Only a LAN connection is described
                // as WIFI.
                int totalSize = _needUpdate.GetTotalSize();
                string info = string.Format("检测到需要更新{0}个文件,共{1}\n当前网络环境为{2}\n请确认是否更新",
                    _needUpdate.Count,
                    totalSize>1024?string.Format("{0:N2}mb",totalSize/1024f):totalSize+"kb",
                    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork?"WIFI":"流量");
                LTDebug.Log("检查到需要更新,正在等待用户确认");
                UILogo.instance.confirm_text.text = info;
                UILogo.instance.confirmDialog.SetActiveEx(true);
                UILogo.instance.onClickCancel = _OnCancelUpdate;
                UILogo.instance.onClickConfirm = _OnClickConfirm;
            }
            else
            {
                LTDebug.Log("检测到不需要更新,开始初始化游戏");
                _InitAll();
            }
        }
        private async void _OnClickConfirm()
        {
            UILogo.instance.confirmDialog.SetActiveEx(false);
            LTDebug.Log("开始更新游戏");
            UILogo.instance.text_load.text = "正在更新资源";
            // On failure startup stops at the error message and _InitAll never runs.
            bool bSuc = await transform.GetComponent<LTUpdateComponent>().StartUpdate(_needUpdate, _OnUpdateProgress);
            if (bSuc)
            {
                LTDebug.Log("更新完成");
                _InitAll();
            }
            else
            {
                UILogo.instance.text_load.text = "更新失败,请手动重启游戏(临时)";
            }
        }
        /// <summary>
        /// Float division, so 3 of 4 gives 0.75; with total 0 the progress becomes NaN or infinity
        /// rather than throwing.
        /// </summary>
        void _OnUpdateProgress(int current, int total)
        {
            UILogo.instance.text_load.text = $"正在更新{current}/{total}";
            UILogo.instance.progress_load.progress = (float)current / total;
        }
        /// <summary>
        /// Declining the update quits the application instead of continuing startup.
        /// </summary>
        private void _OnCancelUpdate()
        {
            Application.Quit();
        }

        bool _CheckUpdateCmp()
        {
            LTUpdateComponent cmp = transform.GetComponent<LTUpdateComponent>();
            if (cmp == null)
                return false;
            return cmp.enableUpdate;
        }

        /// <summary>
        /// Every no-update case returns null, which Start treats as permission to continue startup;
        /// only a non-empty difference list leads to the dialog.
        /// </summary>
        async Task<List<LTABMD5>> _CheckUpdate()
        {
            LTUpdateComponent updateCmp = transform.GetComponent<LTUpdateComponent>();
            if (updateCmp == null)
                return null;
            bool needUpdate = await updateCmp.CheckNeedUpdate();
            if (!needUpdate)
                return null;
            List<LTABMD5> differens = await updateCmp.GetDifferens();
            // A version mismatch with no differing files is logged as an error and treated as no
            // update.
            if (differens.Count == 0)
            {
                LTDebug.LogError("检测到版本号不同,但是未检测到文件差异,跳过更新");
                return null;
            }
            return differens;
        }
        /// <summary>
        /// Resets the log level to ERROR and registers and initializes every UI mediator before
        /// handing over to _OnInited.
        /// </summary>
        private void _InitAll()
        {
            LTRes.logLevel = ELogLevel.ERROR;
            LTDebug.Log("加载器初始化完成");

            LTDebug.Log("初始化所有shader");
            UIManager.instance.AutoRegistAllUIMediator();
            UIManager.instance.InitMediators();
            LTDebug.Log("UIMediator初始化完成");

            _OnInited();
        }

        /// <summary>
        /// Startup chain: _OnInited, _LoadConfig, _OnConfigLoaded, _PreLoadUI, _OnUIPreloaded,
        /// _OnGameStart. An override that doesn't call its base method stops the chain there.
        /// </summary>
        protected virtual void _OnInited()
        {
            _LoadConfig();
        }

        /// <summary>
        /// _SetPreLoadUI runs first so that UI it queues is covered by the isPreloading check; if
        /// preloading is still running, the chain resumes from UIManager's finish callback,
        /// otherwise at once.
        /// </summary>
        protected void _PreLoadUI()
        {
            _SetPreLoadUI();
            if (UIManager.instance.isPreloading)
            {
                UIManager.instance.onPreLoadFinish = _OnUIPreloaded;
            }
            else
            {
                _OnUIPreloaded();
            }
        }

        protected virtual void _SetPreLoadUI()
        {
        }

        protected virtual void _OnUIPreloaded()
        {
            _OnGameStart();
        }

        /// <summary>
        /// _SetLoadConfig runs first so that whatever an override sets up is in place before
        /// LoadAll starts; _OnConfigLoaded continues the chain once loading finishes.
        /// </summary>
        protected void _LoadConfig()
        {
            _SetLoadConfig();
            ConfigManager.instance.LoadAll(_OnConfigLoaded);
        }

        protected virtual void _SetLoadConfig()
        {
        }

        protected virtual void _OnConfigLoaded()
        {
            _PreLoadUI();
        }

        protected virtual void _OnGameStart()
        {
            LTDebug.Log("游戏核心加载完成");
        }
    }
}
