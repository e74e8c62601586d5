/*
 * Snaps a UI slider to multiples of 3 by rounding each new value up, so 100 becomes 102. Values
 * from 300 upward are only truncated to whole numbers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tayx.Graphy.CustomizationScene
{
    public class ForceSliderToMultipleOf3 : MonoBehaviour
    {
        #region Variables -> Serialized Private

        [SerializeField] private Slider m_slider;

        #endregion

        private void Start( ) { m_slider.onValueChanged.AddListener( UpdateValue ); }

        private void UpdateValue( float value )
        {
            int val = (int) value;

            if( val % 3 != 0 && val < 300 ) { val += 3 - val % 3; }

            m_slider.value = val;
        }
    }
}
