// Stand-in for SimpleJSON's JSONLazyCreator (outside package): stands for a missing node; it reads as empty and equals null.
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        public JSONLazyCreator(JSONNode aNode)
        {
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
        }
    }
}
