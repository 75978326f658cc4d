// Stand-in for Unity's JsonUtility (engine not rebuilt): public and [SerializeField] fields only, through Newtonsoft.Json.
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(System.Type t)
            {
                var list = new System.Collections.Generic.List<MemberInfo>();
                // GetFields skips private fields declared in base classes, so a base class's
                // private [SerializeField] field is not written here, though Unity writes it.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
                return list;
            }

            // Like Unity, a script's own enumerable type is still written by its fields, not as a list.
            protected override JsonContract CreateContract(System.Type t)
            {
                return !t.IsArray && t.Assembly == typeof(JsonUtility).Assembly && typeof(System.Collections.IEnumerable).IsAssignableFrom(t) ? CreateObjectContract(t) : base.CreateContract(t);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}
