using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlnoLor.UI
{
    /// <summary>
    /// Lazily created singleton holding one mediator per screen, found by reflection.
    /// </summary>
    public class UIManager
    {
        private static UIManager _instance = null;
        public static UIManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UIManager();
                }
                return _instance;
            }
        }

        List<UIMediatorBase> _mediators = new List<UIMediatorBase>();
        HashSet<Type> _registed = new HashSet<Type>();
        int _preloadCount;

        /// <summary>
        /// True while PreLoad still loads prefabs; onPreLoadFinish is called when the last is done.
        /// </summary>
        public bool isPreloading
        {
            get { return _preloadCount > 0; }
        }

        public Action onPreLoadFinish;

        private UIManager()
        {
        }

        /// <summary>
        /// Creates one of every concrete mediator class in the loaded assemblies (once per class).
        /// </summary>
        public void AutoRegistAllUIMediator()
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsAbstract || type.ContainsGenericParameters || !typeof(UIMediatorBase).IsAssignableFrom(type))
                    {
                        continue;
                    }
                    if (_registed.Add(type))
                    {
                        _mediators.Add((UIMediatorBase)Activator.CreateInstance(type, true));
                    }
                }
            }
        }

        /// <summary>
        /// Creates each new mediator's view and lets the mediator register its messages.
        /// </summary>
        public void InitMediators()
        {
            foreach (var mediator in _mediators)
            {
                if (mediator.ui == null)
                {
                    mediator._Init();
                }
            }
        }

        public T Get<T>() where T : BaseUGUI
        {
            foreach (var mediator in _mediators)
            {
                if (mediator.ui is T ui)
                {
                    return ui;
                }
            }
            return null;
        }

        /// <summary>
        /// The names of the views open now, in registration order.
        /// </summary>
        public List<string> GetOpenUINames()
        {
            var names = new List<string>();
            foreach (var mediator in _mediators)
            {
                if (mediator.isOpen)
                {
                    names.Add(mediator.ui.uiData.uiName);
                }
            }
            return names;
        }

        /// <summary>
        /// Loads the prefab of the view T hidden, ahead of its first open (from LTStart._SetPreLoadUI).
        /// </summary>
        public async void PreLoad<T>() where T : BaseUGUI
        {
            var mediator = _mediators.Find(m => m.ui is T);
            if (mediator == null)
            {
                return;
            }
            _preloadCount++;
            await mediator._Preload();
            if (--_preloadCount == 0 && onPreLoadFinish != null)
            {
                onPreLoadFinish();
            }
        }
    }
}
