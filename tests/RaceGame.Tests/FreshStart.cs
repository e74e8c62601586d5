using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using AlnoLor;
using AlnoLor.UI;
using UnityEngine;

namespace RaceGame.Tests
{
    // A reset between in-process tests destroys every view: the next start makes a new UIManager with new mediators,
    // and the old mediators' handlers go from the event center.
    static class FreshStart
    {
        [ModuleInitializer]
        internal static void Init()
        {
            StandInLoop.onReset += delegate ()
            {
                const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
                typeof(UIManager).GetField("_instance", flags).SetValue(null, null);
                ((IDictionary)typeof(LTEventCenter).GetField("_handlers", flags).GetValue(null)).Clear();
            };
        }
    }
}
