/*
 * Turns a JSON string into an object of the requested type using Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace BV
{
    /// <summary>
    /// JSON 与数据类的转换
    /// </summary>
    public static class Information
    {
        public static T GetEntityFromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
