/*
 * Blinks a Graphic by toggling its enabled flag: visible for showTime seconds, then hidden for
 * hideTime, repeating. Start forces it visible and begins the first show period.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlnoLor.UI
{
    [RequireComponent(typeof(Graphic))]
    public class LTBlinkGraphic : MonoBehaviour
    {
        public float showTime;
        public float hideTime;
        Graphic _graphicCmp;

        bool _isShow = false;
        float _remainTime;
        private void Awake()
        {
            _graphicCmp = GetComponent<Graphic>();

        }

        // Use this for initialization
        void Start()
        {
            _graphicCmp.enabled = true;
            _isShow = true;
            _remainTime = showTime;
        }

        // Update is called once per frame
        void Update()
        {
            // Each switch restarts the timer at the full period and drops the overshoot; with
            // showTime 0.5 and hideTime 0.2 the graphic is on about 0.5 s and off about 0.2 s,
            // each rounded up to a frame. A period of zero or less toggles every frame.
            _remainTime -= Time.deltaTime;
            if (_remainTime < 0)
            {
                _isShow = !_isShow;
                _graphicCmp.enabled = _isShow;
                _remainTime = _isShow ? showTime : hideTime;
            }
        }
    }
}
