using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JiHuaClient.Tests
{
    /// <summary>UI and reflection helpers the test classes share (imported with <c>using static</c>).</summary>
    internal static class TestUi
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Pumps the UI thread until the condition holds (fails after 30 s).</summary>
        public static void PumpUntil(Func<bool> condition, string what)
        {
            var end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out: " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>The control of that name anywhere below the parent.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        /// <summary>Calls a (private) method of the object's own type.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            return Call(target, target.GetType(), method, args);
        }

        /// <summary>Calls a (private) method declared on the given type.</summary>
        public static object Call(object target, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, Members).Invoke(target, args);
        }

        /// <summary>Reads a (private) field of the object's own type.</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Members).GetValue(target);
        }
    }
}
