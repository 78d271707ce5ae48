/*
 * Process-wide singleton holding the root folder for local data; it starts as the application's
 * base directory and can be changed through RootPath.
 */
using System;

namespace Norlanex.Suit.Core
{
    /// <summary>
    /// 程序级的缓存
    /// </summary>
    public class CoreCache
    {
        private static readonly CoreCache instance = new CoreCache();

        private CoreCache()
        {
            RootPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        public static CoreCache Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 程序的根目录（本地数据 Data\、工程文件 project.xml 与缓存文件所在），默认为程序所在的文件夹
        /// </summary>
        public string RootPath { get; set; }
    }
}
