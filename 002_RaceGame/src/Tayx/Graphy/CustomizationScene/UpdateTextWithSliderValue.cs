/*
 * Mirrors a slider onto the Text component of the same GameObject, rewriting the label with the
 * slider's value each time that value changes. Start fetches the Text and attaches the listener.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tayx.Graphy.CustomizationScene
{
    // For getting the values in string format
    [ RequireComponent( typeof( Text ) ) ]
    public class UpdateTextWithSliderValue : MonoBehaviour
    {
         #region Variables -> Serialized Private

        [SerializeField] private Slider m_slider;

        #endregion

        #region Variables -> Private

        private Text m_text;

        #endregion

        #region Methods -> Private

        private void Start()
        {
            m_text = this.GetComponent<Text>();
            m_slider.onValueChanged.AddListener( UpdateText );
        }

        private void UpdateText(float value)
        {
            // Uses default float formatting, so fractional values keep their decimals.
            m_text.text = value.ToString();
        }

        #endregion
    }
}
