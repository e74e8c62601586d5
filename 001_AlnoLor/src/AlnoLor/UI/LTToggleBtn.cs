/*
 * Toggle button that shows either a selected or an unselected object and reports changes through
 * onSelectChange. A click or SimulateClick follows its LTToggleGroup's rules. When empty selection
 * is forbidden, a deselect is refused unless another member is selected. In single-select mode,
 * selecting one member deselects every other member. Buttons add themselves to the group's
 * toggleChilds in Awake, and the execution order runs the group's Awake first so the list exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AlnoLor;

namespace AlnoLor.UI
{
    [DefaultExecutionOrder(2)]
    public class LTToggleBtn : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// 所属group
        /// </summary>
        [Header("所属group")]
        public LTToggleGroup toggleGroup;

        /// <summary>
        /// 选中时展示的对象
        /// </summary>
        [Header("选中时展示的对象")]
        public GameObject onSelectObj;

        /// <summary>
        /// 未选中是展示的对象
        /// </summary>
        [Header("未选中时展示的对象")]
        public GameObject unSelectObj;

        /// <summary>
        /// 是否选中
        /// </summary>
        [Header("是否被选中")]
        public bool isSelected;


        public System.Action<bool> onSelectChange;

        /// <summary>
        /// Returns early when the state is unchanged, so onSelectChange fires only on a real
        /// change.
        /// </summary>
        void _UpdateSelect(bool isSelect)
        {
            if (isSelect == isSelected)
            {
                return;
            }

            isSelected = isSelect;
            UpdateState();

            if (onSelectChange != null)
            {
                onSelectChange(isSelect);
            }
        }

        public void SimulateClick(bool isSelect)
        {
            if (toggleGroup!=null)
            {
                var allToggles = toggleGroup.toggleChilds;
                
                //不允许空选
                if (!toggleGroup.allowNoSelect&&!isSelect)
                {
                    bool hadSelectOtherBtn = false;

                    foreach (var toggleBtn in allToggles)
                    {
                        if (toggleBtn!=this&&toggleBtn.isSelected)
                        {
                            hadSelectOtherBtn = true;
                            break;
                        }
                    }

                    // Example: deselecting the only selected button finds no other selected
                    // member, so isSelect turns back to true and the button stays selected.
                    isSelect = !hadSelectOtherBtn;
                }

                // Other members are cleared before this one is set, so their onSelectChange(false)
                // fires before this button's true.
                if (toggleGroup.isSingleSelect&&isSelect)
                {
                    foreach (var toggleBtn in allToggles)
                    {
                        if (toggleBtn!=null)
                        {
                            if (toggleBtn!=this)
                            {
                                toggleBtn._UpdateSelect(false);
                            }
                        }
                    }
                }
            }

            _UpdateSelect(isSelect);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var newSelectState = !isSelected;

            SimulateClick(newSelectState);
        }

        private void Awake()
        {
            if (toggleGroup!=null&& !toggleGroup.toggleChilds.Contains(this))
            {
                toggleGroup.toggleChilds.Add(this);
            }
        }

        // Use this for initialization
        void Start()
        {
            // Start sets the visuals directly instead of through _UpdateSelect, so the Inspector
            // value shows without firing onSelectChange.
            if (onSelectObj == null || unSelectObj == null)
            {
                return;
            }
            onSelectObj.SetActiveEx(isSelected);
            unSelectObj.SetActiveEx(!isSelected);
        }

        [ContextMenu("UpdateState")]
        private void UpdateState()
        {
            if (onSelectObj == null || unSelectObj == null)
            {
                return;
            }

            onSelectObj.SetActiveEx(isSelected);

            unSelectObj.SetActiveEx(!isSelected);
        }
    }
}
