// Stand-in for SimpleJSON's JSONData (outside package): a value node (string, number, true, false or null), kept as its text.
using System.IO;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Quoted;

        public JSONData(string aData, bool aQuoted = true)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value
        {
            get { return m_Data; }
        }

        public override string ToString()
        {
            if (m_Data == null)
                return "null";
            return m_Quoted ? Quote(m_Data) : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data ?? "");
        }
    }
}
