// Stand-in for the Oculus Platform SDK's Request (outside package): answers wait in a queue until RunCallbacks delivers them.
using System.Collections.Generic;

namespace Oculus.Platform
{
    public class Request
    {
        private static readonly Queue<Request> s_Pending = new Queue<Request>();

        private readonly Message m_Answer;
        private Message.Callback m_Callback;

        public Request(Message answer)
        {
            m_Answer = answer;
            s_Pending.Enqueue(this);
        }

        public Request OnComplete(Message.Callback callback)
        {
            m_Callback = callback;
            return this;
        }

        // Delivers the queued answers (the game's only caller passes 0: all of them).
        public static void RunCallbacks(uint limit)
        {
            while (s_Pending.Count > 0)
            {
                Request request = s_Pending.Dequeue();
                if (request.m_Callback != null)
                    request.m_Callback(request.m_Answer);
            }
        }
    }
}
