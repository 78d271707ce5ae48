using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using NorlaNex.Suit.IM.Core.Net.TCP;
using NorlaNex.Suit.IM.Core.Protocol;
using NorlaNex.Suit.IM.Core.Security;

namespace NorlaNex.Suit.IM.Core.ClientService
{
    /// <summary>The picture as the image server stored it.</summary>
    public class ImageFileInfo
    {
        public string MD5 { get; set; }
        public string Extension { get; set; }
        public long Length { get; set; }
    }

    public class FileTransmittedEventArgs : EventArgs
    {
        public FileTransmittedEventArgs(ImageFileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public ImageFileInfo fileInfo { get; private set; }
    }

    /// <summary>
    /// 图片上传: uploads one picture file to the image server (request "PutImage" over the IM wire format)
    /// and raises fileTransmitted once the server has stored it. A file name without a folder is looked up
    /// in Global.PictureFolder. The upload starts in the constructor; fileTransmitted also reaches a handler
    /// added after the upload ended; it runs on the upload's worker thread. Download fetches a picture by its MD5.
    /// </summary>
    public class ImageFileClient : IDisposable
    {
        private readonly object sync = new object();
        private EventHandler<FileTransmittedEventArgs> handlers;
        private FileTransmittedEventArgs result;
        private bool raised;
        private bool disposed;

        public ImageFileClient(IPEndPoint endPoint, string fileName)
        {
            string path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(Global.PictureFolder, fileName);
            ThreadPool.QueueUserWorkItem(delegate { Upload(endPoint, path); });
        }

        /// <summary>The picture is on the image server.</summary>
        public event EventHandler<FileTransmittedEventArgs> fileTransmitted
        {
            add
            {
                lock (sync) handlers += value;
                RaiseIfDone();
            }
            remove
            {
                lock (sync) handlers -= value;
            }
        }

        private void Upload(IPEndPoint endPoint, string path)
        {
            try
            {
                byte[] bytes = File.ReadAllBytes(path);
                string md5 = Hasher.GetMD5Hash(bytes);
                using (ImConnection c = ImConnection.Connect(endPoint))
                {
                    c.Send(new IMSimpleActionInfo("PutImage", md5, Path.GetExtension(path), Convert.ToBase64String(bytes)));
                    IMSimpleActionInfo answer = c.ReadOne() as IMSimpleActionInfo;
                    if (answer == null || answer.Args1 != md5)
                        return;
                    lock (sync)
                        result = new FileTransmittedEventArgs(new ImageFileInfo
                        {
                            MD5 = answer.Args1,
                            Extension = answer.Args2,
                            Length = long.Parse(answer.Args3, CultureInfo.InvariantCulture)
                        });
                }
            }
            catch (Exception)
            {
                return;
            }
            RaiseIfDone();
        }

        private void RaiseIfDone()
        {
            EventHandler<FileTransmittedEventArgs> h;
            FileTransmittedEventArgs e;
            lock (sync)
            {
                if (raised || disposed || result == null || handlers == null) return;
                raised = true;
                h = handlers;
                e = result;
            }
            h(this, e);
        }

        /// <summary>
        /// Fetches the picture with this MD5 from the image server into the folder as "&lt;md5&gt;&lt;ext&gt;";
        /// returns the file, or null when the server has no such picture.
        /// </summary>
        public static string Download(IPEndPoint endPoint, string md5, string folder)
        {
            try
            {
                using (ImConnection c = ImConnection.Connect(endPoint))
                {
                    c.Send(new IMSimpleActionInfo("GetImage", md5));
                    IMSimpleActionInfo answer = c.ReadOne() as IMSimpleActionInfo;
                    if (answer == null || string.IsNullOrEmpty(answer.Args3)) return null;
                    string path = Path.Combine(folder, md5 + answer.Args2);
                    File.WriteAllBytes(path, Convert.FromBase64String(answer.Args3));
                    return path;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                disposed = true;
                handlers = null;
            }
        }
    }
}
