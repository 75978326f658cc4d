// Stand-in for SimpleJSON's JSONLazyCreator (outside package): stands for a missing node; it reads as empty and equals null,
// and writing into it adds the new node to its parent (an array appends, an object stores it under the key).
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { Add(null, value); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONNode made = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
            made.Add(aKey, aItem);
            m_Node.Add(m_Key, made);
        }

        public override string Value
        {
            get { return ""; }
            set { m_Node.Add(m_Key, new JSONData(value)); }
        }

        public override string ToString()
        {
            return "";
        }
    }
}
