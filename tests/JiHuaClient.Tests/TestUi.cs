using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JiHuaStubs.BackEnd;
using Norlanex.JiHua.Common;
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

        /// <summary>
        /// Creates the account on the back-end stand-in (password "pw-" + name; paid only when asked, by the stand-in's
        /// own call) and signs in through the product's sign-in.
        /// </summary>
        public static BackEndAccount SignIn(BackEndServer server, string name, string type, bool dlUser, bool paid, string lotteryCode = null, string owner = null)
        {
            var account = server.Store.CreateAccount(name, "pw-" + name, type, dlUser, "ssc", lotteryCode, owner);
            if (paid)
            {
                server.Store.SetPaid(name, DateTime.Now.AddDays(30));
            }
            string message;
            Assert.True(JiHuaLogin.Login(name, "pw-" + name, out message), message);
            return account;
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
