// Stand-in for SimpleJSON's JSONClass (outside package): an object node, keys in insertion order.
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// Children, Remove and the string indexer's setter are not overridden, so this stub lists no
    /// children, removes nothing and ignores writes like obj["k"] = v, unlike SimpleJSON's
    /// JSONClass.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                return m_Dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this);
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_Dict[aKey] = aItem;
        }

        public override string ToString()
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
            {
                if (result.Length > 2)
                    result += ", ";
                result += Quote(kv.Key) + " : " + kv.Value.ToString();
            }
            return result + " }";
        }

        public override string ToJSON(int prefix)
        {
            string s = new string(' ', (prefix + 1) * 2);
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
            {
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + s + Quote(kv.Key) + " : " + kv.Value.ToJSON(prefix + 1);
            }
            return result + "\n" + s + "}";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach (KeyValuePair<string, JSONNode> kv in m_Dict)
            {
                aWriter.Write(kv.Key);
                kv.Value.Serialize(aWriter);
            }
        }
    }
}
