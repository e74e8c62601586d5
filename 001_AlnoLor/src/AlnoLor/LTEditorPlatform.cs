/*
 * Implements IPlatform with no ads behind it: Init, LoadAd and HideAd do nothing, every type
 * reports available, and ShowAd fires the reward callback, then close, at once.
 */
using System;
using UnityEngine;
namespace AlnoLor
{
    public class LTEditorPlatform : IPlatform
    {
        public void HideAd(EADType adType)
        {}
        public void Init(string umengId, string adId)
        {

        }
        public bool isADAvaliable(EADType adType)
        {
            return true;
        }

        public void LoadAd(EADType adType, string opCode, Action onSucess = null, Action onFailed = null)
        {}
        public void ShowAd(EADType adType, Action onClose = null, Action onReward = null)
        {
            onReward?.Invoke();
            onClose?.Invoke();
        }
    }
}
