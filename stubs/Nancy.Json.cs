// Stand-in for Nancy.Json.JavaScriptSerializer (Nancy is not served for .NET 10): Serialize hands
// on to Newtonsoft.Json, writing public fields and properties with the first letter of each
// name lower-cased, as Nancy's serializer does by default.
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Nancy.Json
{
    public class JavaScriptSerializer
    {
        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { ContractResolver = new FirstLetterLowerCaseResolver() });
        }

        private class FirstLetterLowerCaseResolver : DefaultContractResolver
        {
            protected override string ResolvePropertyName(string propertyName)
            {
                return char.ToLowerInvariant(propertyName[0]) + propertyName.Substring(1);
            }
        }
    }
}
