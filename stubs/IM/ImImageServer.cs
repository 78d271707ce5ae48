// Image server stand-in (not the real image server): a TCP server on loopback for the IM client's pictures,
// in the IM wire format. "PutImage" stores the picture's bytes under their MD5 (in memory) and answers the
// MD5, extension and length it stored; "GetImage" answers the stored picture (empty when there is none).
// One request per link.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.Core.Security;

namespace JiHuaStubs.IM
{
    public class ImImageServer : IDisposable
    {
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> pictures = new Dictionary<string, KeyValuePair<string, byte[]>>();
        private TcpListener listener;

        /// <summary>Listens on 127.0.0.1 (port 0 = a free port) and returns the end point.</summary>
        public IPEndPoint Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "image stand-in" }.Start();
            return (IPEndPoint)listener.LocalEndpoint;
        }

        public int Count
        {
            get { lock (pictures) return pictures.Count; }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(delegate { Serve(new ImConnection(client)); });
            }
        }

        private void Serve(ImConnection c)
        {
            using (c)
            {
                IMSimpleActionInfo request;
                try { request = c.ReadOne() as IMSimpleActionInfo; }
                catch (Exception) { return; }
                if (request == null) return;
                if (request.Action == "PutImage")
                {
                    byte[] bytes;
                    try { bytes = Convert.FromBase64String(request.Args3 ?? ""); }
                    catch (FormatException) { return; }
                    string md5 = Hasher.GetMD5Hash(bytes);
                    string ext = string.IsNullOrEmpty(request.Args2) ? ".bmp" : request.Args2;
                    lock (pictures) pictures[md5] = new KeyValuePair<string, byte[]>(ext, bytes);
                    c.Send(new IMSimpleActionInfo("PutImage", md5, ext, bytes.LongLength.ToString(CultureInfo.InvariantCulture)));
                }
                else if (request.Action == "GetImage")
                {
                    KeyValuePair<string, byte[]> p;
                    bool found;
                    lock (pictures) found = pictures.TryGetValue(request.Args1 ?? "", out p);
                    c.Send(found ? new IMSimpleActionInfo("GetImage", request.Args1, p.Key, Convert.ToBase64String(p.Value))
                                 : new IMSimpleActionInfo("GetImage", request.Args1, "", ""));
                }
            }
        }

        public void Dispose()
        {
            try { listener?.Stop(); } catch { }
        }
    }
}
