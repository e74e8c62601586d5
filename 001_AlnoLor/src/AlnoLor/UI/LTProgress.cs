/*
 * Shows a 0-to-1 progress value as the fill of one Filled image, also in the editor. OnEnable
 * forces the image type and syncs the fill. Update then writes fillAmount only when progress
 * differs from the value last written.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlnoLor.UI
{
    /// <summary>
    /// 普通加载进度条
    /// </summary>
    [ExecuteInEditMode]
    public class LTProgress : MonoBehaviour
    {
        public Image fillImage;

        [Range(0, 1)]
        public float progress = 0;

        private void OnEnable()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (fillImage == null)
            {
                return;
            }
            if (fillImage.type!=Image.Type.Filled)
            {
                Debug.LogError("检测到图片填充格式不对,已自动修改");
                fillImage.type = Image.Type.Filled;
            }

            fillImage.fillAmount = progress;
            _lastProgress = progress;
        }

        private void Update()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (fillImage==null)
            {
                return;
            }

            if (!Mathf.Approximately(_lastProgress, progress))
            {
                fillImage.fillAmount = progress;

                _lastProgress = progress;
            }
        }

        /// <summary>
        /// -1 is outside the 0..1 range, so any compare made before OnEnable sees a change.
        /// </summary>
        float _lastProgress = -1;
    }
}
