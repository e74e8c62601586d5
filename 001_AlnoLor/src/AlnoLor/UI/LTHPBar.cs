/*
 * Drives a health bar built from two filled images. fillImage jumps straight to progress, while
 * secondImage trails behind and drains toward it at decreaseSpeed per second, leaving a delayed
 * strip after damage. When progress rises, the trailing image snaps up at once. OnEnable forces
 * both images to Filled type and syncs them to progress, and Update then watches progress for
 * changes. ExecuteInEditMode makes it react in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;
namespace AlnoLor.UI
{
    /// <summary>
    /// 普通血条效果
    /// </summary>
    [ExecuteInEditMode]
    public class LTHPBar : MonoBehaviour
    {
        public Image fillImage;
        public Image secondImage;
        public float decreaseSpeed = 0.3f;

        [Range(0,1)]
        public float progress = 0;


        /// <summary>
        /// Current fill of the trailing image, exposed for other code to read.
        /// </summary>
        public float secondProgress { get; private set; }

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
            _CheckImageType(fillImage);
            _CheckImageType(secondImage);
            fillImage.fillAmount = progress;
            secondImage.fillAmount = progress;
            // _lastProgress caches the value last written, so Update writes fillImage only when
            // progress actually changes.
            _lastProgress = progress;
            secondProgress = progress;
        }

        void _CheckImageType(Image img)
        {
            if (img.type != Image.Type.Filled)
            {
                Debug.LogError("检测到图片填充格式不对,已自动修改");
                img.type = Image.Type.Filled;
            }
        }

        private void Update()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (fillImage == null)
            {
                return;
            }
            if (!Mathf.Approximately(_lastProgress,progress))
            {
                fillImage.fillAmount = progress;

                _lastProgress = progress;
            }
            // Example: progress drops from 0.8 to 0.5 with decreaseSpeed 0.3, so the trailing
            // image needs 0.3 / 0.3 = 1 second to reach 0.5.
            if (!Mathf.Approximately(_lastProgress, secondImage.fillAmount))
            {
                if (secondImage.fillAmount>_lastProgress)
                {
                    secondImage.fillAmount = Mathf.MoveTowards(secondImage.fillAmount, _lastProgress, decreaseSpeed * Time.deltaTime);
                    secondProgress = secondImage.fillAmount;
                }
                else
                {
                    secondImage.fillAmount = _lastProgress;
                    secondProgress = _lastProgress;
                }
                
            }
        }

        /// <summary>
        /// -1 lies outside the 0..1 range, so a compare made before OnEnable runs always sees a
        /// change.
        /// </summary>
        float _lastProgress = -1;
    }
}
