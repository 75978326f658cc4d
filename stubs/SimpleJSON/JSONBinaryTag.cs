// Stand-in for SimpleJSON's JSONBinaryTag (outside package): the tag byte leading each node in Serialize's binary form.
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }
}
