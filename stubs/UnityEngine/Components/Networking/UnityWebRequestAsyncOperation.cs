// Stand-in for Unity's UnityWebRequestAsyncOperation (engine not rebuilt): done when its request is.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }

        public override bool isDone { get { return request.isDone; } }
    }
}
