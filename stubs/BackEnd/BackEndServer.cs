// Back-end stand-in (not the real back end): an HTTP server on loopback (HttpListener) speaking the client's
// wire format: a POST of JSON {action, session, data, extra}, answered with an XML document
// <result success=".." code=".." message=".."><kv key="..">value</kv>...</result>. The work is done on the
// state of its data folder by BackEndActions. Tests start it in-process on a free loopback port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace JiHuaStubs.BackEnd
{
    /// <summary>One reply of the stand-in; written as the XML document the client reads.</summary>
    public class BackEndReply
    {
        public bool Success = true;
        public string Code = "OK";
        public string Message = "";
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public readonly List<XElement> Elements = new List<XElement>();

        public static BackEndReply Fail(string message, string code = "ERR")
        {
            return new BackEndReply { Success = false, Code = code, Message = message };
        }

        public BackEndReply With(string key, string value)
        {
            Values[key] = value ?? "";
            return this;
        }

        public BackEndReply WithResult(JToken result)
        {
            return With("CustomResult", result.ToString(Newtonsoft.Json.Formatting.None));
        }

        public string ToXml()
        {
            var root = new XElement("result",
                new XAttribute("success", Success ? "true" : "false"),
                new XAttribute("code", Code ?? ""),
                new XAttribute("message", Message ?? ""));
            foreach (var pair in Values)
            {
                root.Add(new XElement("kv", new XAttribute("key", pair.Key), pair.Value));
            }
            foreach (var element in Elements)
            {
                root.Add(element);
            }
            return new XDocument(new XDeclaration("1.0", "utf-8", null), root).ToString();
        }
    }

    /// <summary>The parsed request.</summary>
    public class BackEndRequest
    {
        public string Action;
        public string Session;
        public JToken Data;
        public string Extra;
        /// <summary>host:port the request came in on (handed out as the data service address).</summary>
        public string Host;
    }

    public class BackEndServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private Thread loop;

        public BackEndServer(string dataFolder, int port = 0)
        {
            Store = new BackEndStore(dataFolder);
            Actions = new BackEndActions(Store);
            Port = port > 0 ? port : FreePort();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
        }

        public BackEndStore Store { get; private set; }

        public BackEndActions Actions { get; private set; }

        public int Port { get; private set; }

        /// <summary>The base address to give the client (the value of its ClientServiceUrl setting).</summary>
        public string Url
        {
            get { return string.Format("http://127.0.0.1:{0}/", Port); }
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Listen) { IsBackground = true, Name = "BackEndStandIn" };
            loop.Start();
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
            string xml;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                var json = JObject.Parse(body);
                var request = new BackEndRequest
                {
                    Action = (string)json["action"],
                    Session = (string)json["session"],
                    Data = json["data"],
                    Extra = (string)json["extra"],
                    Host = context.Request.Url.Authority,
                };
                xml = Actions.Execute(request).ToXml();
            }
            catch (Exception ex)
            {
                xml = BackEndReply.Fail("请求无法处理: " + ex.Message).ToXml();
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(xml);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // the client went away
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
