/*
 * Game entry point built on LTStart. It adds the configs needed at load time. At game start it
 * requests the phone-state permission, waits one frame and starts analytics with the channel id.
 * It then shows the loading UI, awaits manager initialisation and then the display scene, opens
 * the top info and main UIs, and closes the loading UI one second later.
 */
using AlnoLor;
using UnityEngine;
using UnityEngine.Android;

namespace RaceGame
{
    public class MainStart : LTStart
    {
        protected override void _SetLoadConfig()
        {
            base._SetLoadConfig();
            //自动添加需要的配置
            ConfigManager.instance.AutoAddNeedConfig();
        }

        /// <summary>
        /// async void: the base class cannot await this, so startup continues in the background
        /// after the first await.
        /// </summary>
        protected override async void _OnGameStart()
        {
            base._OnGameStart();
            
            if (!Permission.HasUserAuthorizedPermission("android.permission.READ_PHONE_STATE"))
            {
                // The request does not wait for the user's answer; startup carries on either way.
                Permission.RequestUserPermission("android.permission.READ_PHONE_STATE");
            }
            
            await Awaiters.NextFrame;
            Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", ChannelConfig.channelId);
            Umeng.Analytics.SetLogEnabled(false);
            Umeng.Analytics.Event("ENTER_GAME");
            // Both branches currently set the same rate of 60.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    {
                        Application.targetFrameRate = 60;
                    }
                    break;
                default:
                    {
                        Application.targetFrameRate = 60;
                    }
                    break;
            }
            LTEventCenter.SendNotify("OPEN_UI_Load");
            // Awaited before CreateDisplayScene, which is reached through GlobalUnit.gameManager.
            await GlobalUnit.InitManager();
            await GlobalUnit.gameManager.CreateDisplayScene();
            LTEventCenter.SendNotify("OPEN_UI_Topinfo");
            //默认打开主界面
            LTEventCenter.SendNotify("OPEN_UI_Main");
            
            await Awaiters.Seconds(1);
            LTEventCenter.SendNotify("CLOSE_UI_Load");
            Umeng.Analytics.Event("LOAD_SUCCESS");
        }
    }
}
