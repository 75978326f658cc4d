// Stand-in for the Oculus Platform SDK's Message (outside package): an answer, or its error.
using Oculus.Platform.Models;

namespace Oculus.Platform
{
    public class Message
    {
        public delegate void Callback(Message message);

        private readonly Error m_Error;

        public Message(Error error)
        {
            m_Error = error;
        }

        public bool IsError
        {
            get { return m_Error != null; }
        }
    }
}
