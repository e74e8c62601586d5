/*
 * Caches audio clips by config id and plays them through one shared one-shot source or a pool of
 * five looping sources; it also triggers device vibration. Init must run before any playback,
 * because it creates the GameObject and every source. LoadAudios preloads clips, and
 * _GetAudioClipById loads and caches a clip on demand when it misses. PlayAudio moves a looping
 * source from the stack into _idPlayMap under the audio id, and StopAudio moves it back, so each
 * id holds at most one looping source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AlnoLor;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace RaceGame
{
    internal class AudioManager
    {
        /// <summary>
        /// Clip cache keyed by audio config id, filled both by LoadAudios and by on-demand loads.
        /// </summary>
        private Dictionary<int, AudioClip> _audioMap;
        private AudioSource _oneshotSource;

        /// <summary>
        /// Idle looping sources; a source sits either here or in _idPlayMap, never in both.
        /// </summary>
        private Stack<AudioSource> _loopAudioSources;
        private Dictionary<int, AudioSource> _idPlayMap;

        public AudioManager()
        {
            _audioMap = new Dictionary<int, AudioClip>();
            _loopAudioSources = new Stack<AudioSource>();
            _idPlayMap = new Dictionary<int, AudioSource>();
        }

        public void Init()
        {
            var go = new GameObject("AudioManager");
            _oneshotSource = go.AddComponent<AudioSource>();
            _oneshotSource.loop = false;
            _oneshotSource.playOnAwake = false;
            // Five looping sources cap how many loops play at once; when all are taken, PlayAudio
            // plays nothing.
            for (int i = 0; i < 5; i++)
            {
                var source = go.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.loop = true;
                _loopAudioSources.Push(source);
            }

            MMVibrationManager.iOSInitializeHaptics();
        }

        public async Task LoadAudios(params int[] loadIds)
        {
            foreach (var audioId in loadIds)
            {
                var audioConfig = ConfigManager.instance.GetConfig<AudioConfigConfig>().GetConfigById(audioId);
                // A missing config skips the load and reaches the error log as a null clip.
                var audioClip = audioConfig == null ? null : await LTRes.instance.LoadData<AudioClip>(audioConfig.model_path);
                if (audioClip == null)
                    LTDebug.LogError("无此音效:{0}", audioId);
                else
                    _audioMap[audioId] = audioClip;
            }
        }

        /// <summary>
        /// Checks the cache first; on a miss it resolves the config's model_path, loads and stores
        /// the clip, and logs that it was not preloaded. Returns null when the config or the asset
        /// is missing.
        /// </summary>
        private async Task<AudioClip> _GetAudioClipById(int audioId)
        {
            if (this._audioMap.TryGetValue(audioId, out var audioClip))
            {
                return audioClip;
            }

            var audioConfig = ConfigManager.instance.GetConfig<AudioConfigConfig>().GetConfigById(audioId);
            if (audioConfig == null)
            {
                LTDebug.LogError("无此音效ID:{0}", audioId);
                return null;
            }

            audioClip = await LTRes.instance.LoadData<AudioClip>(audioConfig.model_path);
            if (audioClip == null)
            {
                LTDebug.LogError("无此音效资源:{0}_{1}", audioId, audioConfig.model_path);
                return null;
            }

            _audioMap[audioId] = audioClip;
            LTDebug.Log("检测到未预先加载特效ID：{0}", audioId);
            return audioClip;
        }

        /// <summary>
        /// As async void it cannot be awaited, so on a cache miss the sound starts only after the
        /// load completes.
        /// </summary>
        public async void PlayOneShot(int audioId)
        {
            var audioClip = await _GetAudioClipById(audioId);
            if (audioClip == null)
                return;
            // PlayOneShot on the shared source lets overlapping one-shots mix instead of cutting
            // each other off.
            _oneshotSource.PlayOneShot(audioClip);
        }

        public async void PlayAudio(int audioId)
        {
            var audioClip = await _GetAudioClipById(audioId);
            if (audioClip == null)
                return;
            // Stopping first frees any source already looping this id, so the Add below cannot hit
            // a duplicate key and the sound restarts instead of doubling.
            StopAudio(audioId);
            if (_loopAudioSources.Count > 0)
            {
                var audioSource = _loopAudioSources.Pop();
                audioSource.clip = audioClip;
                audioSource.Play();
                _idPlayMap.Add(audioId, audioSource);
            }
        }

        public void StopAudio(int audioId)
        {
            if (_idPlayMap.TryGetValue(audioId, out var audioSource))
            {
                audioSource.Stop();
                // Clearing the clip keeps pooled sources from holding a clip reference.
                audioSource.clip = null;
                _loopAudioSources.Push(audioSource);
                _idPlayMap.Remove(audioId);
            }
        }

        /// <summary>
        /// Does nothing when the player's shake setting is off. A light shake uses a haptic where
        /// supported, otherwise a 200 ms Android vibration, otherwise the iOS trigger; a strong
        /// shake uses Handheld.Vibrate.
        /// </summary>
        public void Shake(bool isLight)
        {
            if (!GlobalUnit.gameData.isShakeOn)
                return;
            if (isLight)
            {
                if (MMVibrationManager.HapticsSupported())
                {
                    MMVibrationManager.Haptic(HapticTypes.LightImpact);
                }
                else if (MMVibrationManager.Android())
                {
                    MMVibrationManager.AndroidVibrate(200);
                }
                else
                {
                    MMVibrationManager.iOSTriggerHaptics(HapticTypes.LightImpact);
                }
            }
            else
                Handheld.Vibrate();
        }
    }
}
