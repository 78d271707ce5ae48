using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NorlaNex.Suit.IM.Core.Protocol;

namespace NorlaNex.Suit.IM.Core.Net.TCP
{
    /// <summary>
    /// One TCP link of the IM wire format: each frame is a 4-byte big-endian length followed by that many
    /// bytes of UTF-8 Factory XML. A reader thread raises Received for every frame that is an IM object
    /// and Closed once when the link ends. Used by the client and by the server side of a link.
    /// </summary>
    public class ImConnection : IDisposable
    {
        /// <summary>Largest frame accepted (pictures travel Base64 in a frame).</summary>
        public const int MaxFrameLength = 16 * 1024 * 1024;

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();
        private int closed;

        public ImConnection(TcpClient client)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        /// <summary>Connects to the end point; throws SocketException when nobody listens.</summary>
        public static ImConnection Connect(IPEndPoint endPoint, int timeoutMs = 5000)
        {
            TcpClient c = new TcpClient(endPoint.AddressFamily);
            IAsyncResult ar = c.BeginConnect(endPoint.Address, endPoint.Port, null, null);
            if (!ar.AsyncWaitHandle.WaitOne(timeoutMs))
            {
                c.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            c.EndConnect(ar);
            return new ImConnection(c);
        }

        /// <summary>Raised on the reader thread for each IM object received.</summary>
        public event Action<ImConnection, object> Received;
        /// <summary>Raised once when the link ends (either side).</summary>
        public event Action<ImConnection> Closed;

        public object Tag { get; set; }

        public bool IsClosed { get { return closed != 0; } }

        /// <summary>Starts the reader thread.</summary>
        public void Start()
        {
            Thread t = new Thread(ReadLoop) { IsBackground = true, Name = "IM link" };
            t.Start();
        }

        /// <summary>Sends one IM object; false when the link is gone.</summary>
        public bool Send(object msg)
        {
            if (IsClosed) return false;
            byte[] body = Encoding.UTF8.GetBytes(Factory.CreateXMLMsg(msg));
            byte[] head = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length));
            try
            {
                lock (writeLock)
                {
                    stream.Write(head, 0, 4);
                    stream.Write(body, 0, body.Length);
                    stream.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                Close();
                return false;
            }
        }

        /// <summary>Reads one frame synchronously (used for single request/answer links); null at the end.</summary>
        public object ReadOne()
        {
            string xml = ReadFrame();
            return xml == null ? null : Factory.CreateInstanceObject(xml);
        }

        /// <summary>Reads one frame's text; null at the end of the link or on a bad length.</summary>
        private string ReadFrame()
        {
            byte[] head = ReadExactly(4);
            if (head == null) return null;
            int length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
            if (length < 0 || length > MaxFrameLength) return null;
            byte[] body = ReadExactly(length);
            return body == null ? null : Encoding.UTF8.GetString(body);
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return null;
                read += n;
            }
            return buffer;
        }

        private void ReadLoop()
        {
            try
            {
                while (!IsClosed)
                {
                    string xml = ReadFrame();
                    if (xml == null) break;
                    object msg = Factory.CreateInstanceObject(xml);
                    if (msg == null) continue;
                    try
                    {
                        Received?.Invoke(this, msg);
                    }
                    catch (Exception ex)
                    {
                        // A failing handler must not end the link.
                        System.Diagnostics.Trace.WriteLine("IM link handler: " + ex);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            Close();
        }

        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) != 0) return;
            try { client.Close(); } catch { }
            Closed?.Invoke(this);
        }

        public void Dispose()
        {
            Close();
        }
    }
}
