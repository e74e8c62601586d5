using UnityEngine;

namespace AlnoLor.UI
{
    /// <summary>
    /// The UI canvas of the start scene; the views are loaded under it. instance stays null until
    /// one has woken.
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot instance;

        public Camera uiCamera;

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
