/*
 * Entry point that logs in to the back end with a user name and password taken from the command
 * line, and runs the main form only if the login succeeds. StartAgain relaunches the program with
 * the same arguments.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Norlanex.JiHua.Common;
using Norlanex.Suit.Core;

namespace NorlaNex.Suit.IM.CpCommon
{
    /// <summary>
    /// 程序入口：用命令行给出的用户名和密码登录后台，成功后打开主窗体
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 本次启动的命令行参数（用户名、密码），重新启动程序时原样带上；未经 Main 启动时为 null
        /// </summary>
        private static string[] startArguments;

        /// <summary>
        /// 程序入口
        /// </summary>
        /// <param name="args">用户名 密码</param>
        /// <returns>0 正常退出，1 登录失败</returns>
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //--本地数据（Data\、project.xml）在程序所在的文件夹
            CoreCache.Instance.RootPath = AppDomain.CurrentDomain.BaseDirectory;
            Norlanex.Suit.Utilities.MessageBoxHelper.Provider.Icon = Norlanex.Suit.UICommon.UICache.AppIcon;

            //--登录后台（地址在 App.config 的 ClientServiceUrl）；没有给出账号时由后台拒绝并给出原因
            string message;
            // Missing arguments become empty strings, so the login call always runs. For example,
            // a single argument logs in as args[0] with an empty password.
            if (!JiHuaLogin.Login(args.Length > 0 ? args[0] : "", args.Length > 1 ? args[1] : "", out message))
            {
                Norlanex.Suit.Utilities.MessageBoxHelper.Provider.MessageWarning(null, message, "登录失败");
                return 1;
            }
            // Stored only after a successful login, so StartAgain does nothing when the login
            // failed or Main never ran.
            startArguments = args;
            Application.Run(new FormMain());
            return 0;
        }

        /// <summary>
        /// 以相同的命令行重新启动本程序（返回登录）。Mono 下进程名是运行时的，故由运行时启动本程序集；
        /// 程序不是经 Main 启动的（由别的宿主载入）时没有可重新启动的程序，什么也不做
        /// </summary>
        internal static void StartAgain()
        {
            if (startArguments == null)
            {
                return;
            }
            StringBuilder arguments = new StringBuilder();
            foreach (string arg in startArguments)
            {
                // Each argument is quoted with a leading space and its inner quotes are
                // backslash-escaped. For example, a"b is appended as a space followed by "a\"b".
                arguments.Append(" \"").Append(arg.Replace("\"", "\\\"")).Append('"');
            }
            string exe = typeof(Program).Assembly.Location;
            // Outside Mono the assembly itself is started, and TrimStart drops the leading space
            // of the first argument. Under Mono the quoted assembly path comes first and keeps the
            // space as a separator.
            ProcessStartInfo info = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\"" + arguments)
                : new ProcessStartInfo(exe, arguments.ToString().TrimStart());
            info.UseShellExecute = false;
            Process.Start(info);
        }
    }
}
