// Stand-in for the Oculus Platform SDK's Request<T> (outside package).
namespace Oculus.Platform
{
    public class Request<T> : Request
    {
        public Request(Message<T> answer) : base(answer)
        {
        }

        public Request<T> OnComplete(Message<T>.Callback callback)
        {
            base.OnComplete(message => callback((Message<T>)message));
            return this;
        }
    }
}
