// Stand-in for the Oculus Platform SDK's Request (outside package): answers wait in a queue until RunCallbacks delivers them.
using System.Collections.Generic;

namespace Oculus.Platform
{
    public class Request
    {
        private static readonly Queue<Request> s_Pending = new Queue<Request>();

        protected readonly Message m_Answer;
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

        protected virtual void Deliver()
        {
            if (m_Callback != null)
                m_Callback(m_Answer);
        }

        // Delivers up to limit queued answers; 0 delivers all.
        public static void RunCallbacks(uint limit = 0)
        {
            for (uint n = 0; s_Pending.Count > 0 && (limit == 0 || n < limit); n++)
                s_Pending.Dequeue().Deliver();
        }
    }
}
