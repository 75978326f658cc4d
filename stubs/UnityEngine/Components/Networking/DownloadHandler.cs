// Stand-in for Unity's DownloadHandler (engine not rebuilt): by default keeps the body (text); subclasses override the callbacks.
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        readonly MemoryStream body = new MemoryStream();
        internal byte[] buffer;
        volatile bool done;

        public bool isDone { get { return done; } }
        public string text { get { return Encoding.UTF8.GetString(body.ToArray()); } }

        protected virtual bool ReceiveData(byte[] data, int dataLength)
        {
            body.Write(data, 0, dataLength);
            return true;
        }

        protected virtual void ReceiveContentLength(int contentLength) { }
        protected virtual void CompleteContent() { }
        protected virtual float GetProgress() { return 0f; }

        // Called by UnityWebRequest while the response streams in (on its worker thread).
        internal void Length(int length) { ReceiveContentLength(length); }
        internal bool Receive(byte[] data, int length) { return ReceiveData(data, length); }
        internal void Complete() { CompleteContent(); done = true; }
        internal float Progress() { return GetProgress(); }
    }
}
