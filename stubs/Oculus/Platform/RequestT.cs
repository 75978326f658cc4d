// Stand-in for the Oculus Platform SDK's Request<T> (outside package).
namespace Oculus.Platform
{
    public class Request<T> : Request
    {
        private Message<T>.Callback m_Callback;

        public Request(Message<T> answer) : base(answer)
        {
        }

        public Request<T> OnComplete(Message<T>.Callback callback)
        {
            m_Callback = callback;
            return this;
        }

        protected override void Deliver()
        {
            if (m_Callback != null)
                m_Callback((Message<T>)m_Answer);
        }
    }
}
