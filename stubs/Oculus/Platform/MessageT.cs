// Stand-in for the Oculus Platform SDK's Message<T> (outside package): an answer carrying Data.
using Oculus.Platform.Models;

namespace Oculus.Platform
{
    public class Message<T> : Message
    {
        public new delegate void Callback(Message<T> message);

        public T Data { get; private set; }

        public Message(T data, Error error) : base(error)
        {
            Data = data;
        }
    }
}
