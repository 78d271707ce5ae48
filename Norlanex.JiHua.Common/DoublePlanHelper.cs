/*
 * Delivers plan text or a PNG image to every group in a QQunGroupSetting by POSTing it to the
 * client at ClientUrl, one HTTP request per group. Both public send methods turn their input into
 * bytes plus a short description and share SendToGroups. SendToGroups calls Post for each group
 * and then WriteRecord, which appends one line per attempt. A failed group is logged and recorded
 * but does not stop the remaining groups; one shared instance is exposed through Instance.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Norlanex.Lottery.Entity;

namespace Norlanex.JiHua.Common
{
    /// <summary>
    /// 把计划发送到 QQ 群：每条文字或图片交给 QQ 客户端，发往设置中的每一个群（QQunInfo.QunName），
    /// 并在设置的记录目录（RecordDirectory）里记下发送的结果。
    /// QQ 客户端的接收地址是 appSettings 的 "QQClientUrl"（本机回环地址）。
    /// </summary>
    public class DoublePlanHelper
    {
        /// <summary>QQ 客户端接收地址的 appSettings 键</summary>
        public const string QQClientUrlSetting = "QQClientUrl";

        /// <summary>发送记录的文件名（在 QQunGroupSetting.RecordDirectory 中）</summary>
        public const string RecordFileName = "QQunSendRecord.txt";

        private static readonly DoublePlanHelper instance = new DoublePlanHelper();
        private static readonly object recordLock = new object();
        private string clientUrl;

        public static DoublePlanHelper Instance
        {
            get { return instance; }
        }

        /// <summary>QQ 客户端的接收地址；未设置时读 appSettings</summary>
        public string ClientUrl
        {
            // The appSettings value is cached after the first read. When the key is missing, the
            // field stays null, so every later access reads appSettings again.
            get { return clientUrl ?? (clientUrl = ConfigurationManager.AppSettings[QQClientUrlSetting]); }
            set { clientUrl = value; }
        }

        /// <summary>每次交给 QQ 客户端允许的时间（毫秒）</summary>
        private const int Timeout = 5000;

        /// <summary>
        /// 把文字发送到设置中的每个群；计划文字中的 &lt;br&gt; 换成换行。返回送达的群数
        /// </summary>
        public int SendPlanTextToQQun(QQunGroupSetting setting, string text)
        {
            // Matches <br>, <br/> and <br /> in any letter case. Null text is sent as an empty
            // body, and the description counts characters after replacement.
            string plain = Regex.Replace(text ?? "", @"<br\s*/?>", "\r\n", RegexOptions.IgnoreCase);
            return SendToGroups(setting, "text", Encoding.UTF8.GetBytes(plain), "文字 " + plain.Length + " 字");
        }

        /// <summary>
        /// 把图片（PNG）发送到设置中的每个群。返回送达的群数
        /// </summary>
        public int SendPlanImageToQQun(QQunGroupSetting setting, Bitmap img)
        {
            byte[] png;
            using (var stream = new MemoryStream())
            {
                img.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            return SendToGroups(setting, "image", png, "图片 " + img.Width + "x" + img.Height);
        }

        private int SendToGroups(QQunGroupSetting setting, string kind, byte[] body, string what)
        {
            if (setting == null || setting.QQunInfoList == null)
            {
                return 0;
            }
            int sent = 0;
            foreach (QQunInfo qun in setting.QQunInfoList)
            {
                // Entries without a group name are skipped and get no record line.
                if (qun == null || string.IsNullOrEmpty(qun.QunName))
                {
                    continue;
                }
                string error = null;
                try
                {
                    // Any failure lands in the catch below: a missing URL, the connection, the
                    // timeout or a non-OK status. So sent counts only groups whose request got a
                    // 200 response.
                    Post(qun.QunName, kind, body);
                    sent++;
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                    CommonHelper.WriteClientTxtErrLog("发送到QQ群[" + qun.QunName + "]失败", ex);
                }
                WriteRecord(setting.RecordDirectory, qun.QunName, what, error);
            }
            return sent;
        }

        private void Post(string qunName, string kind, byte[] body)
        {
            string url = ClientUrl;
            if (string.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException("没有设置QQ客户端的地址（" + QQClientUrlSetting + "）");
            }
            // A trailing slash on the base is dropped before "/send" is added. The group name is
            // escaped, so "A B" becomes "A%20B" in the query.
            var request = (HttpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/send?group=" + Uri.EscapeDataString(qunName) + "&type=" + kind);
            request.Method = "POST";
            // A null proxy sends the request directly, ignoring the system proxy settings.
            request.Proxy = null;
            request.Timeout = Timeout;
            request.ContentType = kind == "image" ? "image/png" : "text/plain; charset=utf-8";
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // HttpWebRequest already throws for error status codes; this check also rejects
                // success codes other than 200.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException("QQ客户端拒绝了发送: " + response.StatusCode);
                }
            }
        }

        private static void WriteRecord(string directory, string qunName, string what, string error)
        {
            if (string.IsNullOrEmpty(directory))
            {
                return;
            }
            try
            {
                // The lock is static, so appends from concurrent sends in this process do not
                // interleave in the shared file.
                lock (recordLock)
                {
                    Directory.CreateDirectory(directory);
                    File.AppendAllText(Path.Combine(directory, RecordFileName),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}\r\n", DateTime.Now, qunName, what, error == null ? "已发送" : "失败: " + error),
                        Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                // Record failures are only logged, so they never change the count a send returns.
                CommonHelper.WriteClientTxtErrLog("写QQ群发送记录失败", ex);
            }
        }
    }
}
