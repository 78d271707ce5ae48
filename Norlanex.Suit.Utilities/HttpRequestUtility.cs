/*
 * Opens a URL with the shell's default handler.
 */
using System.Diagnostics;

namespace Norlanex.Suit.Utilities
{
    /// <summary>
    /// 网页访问工具
    /// </summary>
    public static class HttpRequestUtility
    {
        /// <summary>
        /// 用系统默认浏览器打开指定的网址；网址为空时不做任何事
        /// </summary>
        public static void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            // UseShellExecute lets the shell choose the browser for the URL; .NET Core defaults it
            // to false.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }
}
