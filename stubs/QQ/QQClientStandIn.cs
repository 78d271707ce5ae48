// QQ client stand-in (not the real QQ client, a host program that can't run here): an HTTP server on loopback
// (HttpListener) that receives what the product's DoublePlanHelper hands over, POST /send?group=<群名称>&type=text|image
// with the text (UTF-8) or the picture (PNG) as body, and keeps each item as a file in a folder per group:
// <data>/<group>/<yyyyMMdd-HHmmss-fff>-<n>.txt|.png. The product finds it through its QQClientUrl setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using JiHuaStubs.BackEnd;

namespace JiHuaStubs.QQ
{
    public class QQClientStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object fileLock = new object();
        private int counter;
        private Thread loop;

        public QQClientStandIn(string dataFolder, int port = 0)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Port = port > 0 ? port : BackEndServer.FreePort();
            listener.Prefixes.Add(Url);
        }

        /// <summary>The folder holding one sub-folder per group.</summary>
        public string DataFolder { get; private set; }

        public int Port { get; private set; }

        /// <summary>The address to give the product (the value of its QQClientUrl setting).</summary>
        public string Url
        {
            get { return string.Format("http://127.0.0.1:{0}/", Port); }
        }

        public void Start()
        {
            Directory.CreateDirectory(DataFolder);
            listener.Start();
            loop = new Thread(Listen) { IsBackground = true, Name = "QQClientStandIn" };
            loop.Start();
        }

        /// <summary>The folder of a group (the group name with characters a file name can't hold replaced).</summary>
        public string GroupFolder(string group)
        {
            var invalid = Path.GetInvalidFileNameChars();
            var name = new string((group ?? "").Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
            return Path.Combine(DataFolder, name.Length == 0 || name == "." || name == ".." ? "_" : name);
        }

        /// <summary>The files received for a group, oldest first.</summary>
        public List<string> Received(string group)
        {
            var folder = GroupFolder(group);
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            string answer = "OK";
            try
            {
                string group = context.Request.QueryString["group"];
                string type = context.Request.QueryString["type"];
                if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath.TrimEnd('/') != "/send"
                    || string.IsNullOrEmpty(group) || (type != "text" && type != "image"))
                {
                    status = 400;
                    answer = "usage: POST /send?group=<name>&type=text|image";
                }
                else
                {
                    byte[] body;
                    using (var memory = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(memory);
                        body = memory.ToArray();
                    }
                    answer = Keep(group, type, body);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                answer = ex.Message;
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // the sender went away
            }
        }

        private string Keep(string group, string type, byte[] body)
        {
            if (type == "image" && (body.Length < 8 || body[0] != 0x89 || body[1] != (byte)'P' || body[2] != (byte)'N' || body[3] != (byte)'G'))
            {
                throw new InvalidDataException("the picture is not a PNG");
            }
            lock (fileLock)
            {
                var folder = GroupFolder(group);
                Directory.CreateDirectory(folder);
                var file = Path.Combine(folder, string.Format("{0:yyyyMMdd-HHmmss-fff}-{1:D4}.{2}", DateTime.Now, ++counter, type == "image" ? "png" : "txt"));
                File.WriteAllBytes(file, body);
                return Path.GetFileName(file);
            }
        }

        public void Dispose()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
