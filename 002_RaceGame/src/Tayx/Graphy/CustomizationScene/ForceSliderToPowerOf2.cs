/*
 * Snaps a UI slider to whichever entry in a fixed list of powers of two, 128 through 8192, lies
 * nearest the chosen value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tayx.Graphy.CustomizationScene
{
    public class ForceSliderToPowerOf2 : MonoBehaviour
    {
        #region Variables -> Serialized Private

        [SerializeField] private Slider m_slider;

        #endregion

        #region Variables -> Private

        private Text    m_text;
        private int[ ] m_powerOf2Values = {  128,  256, 512, 1024,  2048, 4096, 8192 };  

        #endregion

        #region Methods -> Private

        private void Start( )
        {
            m_slider.onValueChanged.AddListener( UpdateValue );
        }

        private void UpdateValue( float value )
        {
            int closestIndex = 0;
            // Distances are measured after the value is truncated to int. The strict comparison
            // keeps the first match on a tie, so 384 snaps to 256, not 512.
            int distance     = 100000;
            for( int i = 0; i < m_powerOf2Values.Length; i++ )
            {
                int tempDistance = Mathf.Abs( (int) value - m_powerOf2Values[ i ] );
                if( tempDistance < distance )
                {
                    distance     = tempDistance;
                    closestIndex = i;
                }
            }

            m_slider.value = m_powerOf2Values[ closestIndex ];
        }

        #endregion
    }
}
