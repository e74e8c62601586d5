/*
 * Applies a draw order from the serialized values when the object starts. For UI it gives the
 * object its own Canvas with overridden sorting, adding a GraphicRaycaster when clicks are wanted;
 * otherwise it sets sortingOrder on the renderers under it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlnoLor.UI
{
    public class SetSortOrder : MonoBehaviour
    {

        [SerializeField] private bool m_IsUI = true;
        [SerializeField] private int m_Order;
        [SerializeField] private bool m_NeedClick;

        // Use this for initialization
        void Start() {
            SetOrder(m_Order, m_IsUI, m_NeedClick);
        }

        /// <summary>
        /// Can be called again at runtime; needClick false never removes a raycaster added earlier.
        /// </summary>
        public void SetOrder(int order, bool isUI, bool needClick)
        {
            if (isUI)
            {
                var cav = GetComponent<Canvas>();
                if (cav == null)
                {
                    cav = gameObject.AddComponent<Canvas>();
                }
                cav.overrideSorting = true;
                cav.sortingOrder = order;
                if (needClick && gameObject.GetComponent<GraphicRaycaster>() == null)
                {
                    gameObject.AddComponent<GraphicRaycaster>();
                }
            }
            else
            {
                // GetComponentsInChildren includes this object's own renderers but skips those on
                // inactive objects, so renderers activated later keep their previous order.
                var rs = GetComponentsInChildren<Renderer>();
                for (int i = 0; i < rs.Length; i++)
                {
                    rs[i].sortingOrder = order;
                }
            }
        }
    }
}
