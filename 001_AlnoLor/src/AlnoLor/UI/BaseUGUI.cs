using UnityEngine;

namespace AlnoLor.UI
{
    /// <summary>
    /// Kind of screen. No code reads it.
    /// </summary>
    public enum EUIType
    {
        Normal,
        System,
        PopUp,
    }

    public delegate void SimpleListRender(GameObject item, int index);

    /// <summary>
    /// What a view is and where it lives; the view's constructor fills it, the load adds the root.
    /// </summary>
    public class UIData
    {
        public string uiName;
        public string pkgName;
        public int sortOrder;
        public EUIType uiType = EUIType.Normal;
        public GameObject rootObj;
        public UIAnimData animData = new UIAnimData();
    }

    /// <summary>
    /// Enter and exit animation of a view, from the Animator on its prefab root (times stay 0
    /// without one).
    /// </summary>
    public class UIAnimData
    {
        public Animator animator;
        public string enterName = "enter";
        public string exitName = "exit";
        public float enterTime;
        public float exitTime;

        internal void Init(GameObject root)
        {
            animator = root.GetComponent<Animator>();
            if (animator == null)
                return;
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name == enterName)
                    enterTime = clip.length;
                else if (clip.name == exitName)
                    exitTime = clip.length;
            }
        }

        public void PlayAnim(string stateName)
        {
            if (animator != null)
            {
                animator.Play(stateName);
            }
        }
    }

    /// <summary>
    /// A screen's view: made with new, its prefab loaded by its mediator on the first open.
    /// </summary>
    public class BaseUGUI
    {
        protected UIData _uiData = new UIData();
        protected UISeeker _uiSeeker;

        public UIData uiData
        {
            get { return _uiData; }
        }

        public void Refresh()
        {
            _OnRefresh();
        }

        internal void _Loaded(GameObject root)
        {
            _uiData.rootObj = root;
            _uiData.animData.Init(root);
            // Sorts on its own canvas above the views of lower order.
            var cav = root.GetComponent<Canvas>();
            if (cav == null)
            {
                cav = root.AddComponent<Canvas>();
            }
            cav.overrideSorting = true;
            cav.sortingOrder = _uiData.sortOrder;
            _OnLoaded();
        }

        internal void _Showed()
        {
            _OnShowed();
        }

        internal void _EnterAnimEnd()
        {
            _OnEnterAnimEnd();
        }

        protected virtual void _OnLoaded()
        {
        }

        protected virtual void _OnRefresh()
        {
        }

        protected virtual void _OnShowed()
        {
        }

        protected virtual void _OnEnterAnimEnd()
        {
        }
    }
}
