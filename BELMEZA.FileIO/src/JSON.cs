/*
 * Converts between objects and JSON text with DataContractJsonSerializer, passing the UTF-8 bytes
 * through an in-memory stream both ways.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;

namespace BELMEZA.FileIO
{
    public static class JSON
    {
        public static T parse<T>(string jsonString)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
            {
                // The target type must be a data contract or serializable type that matches the
                // JSON.
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
            }
        }
        //將物件轉換為JSON字串
        public static string stringify(object jsonObject)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Serializes by the runtime type, not the declared object type.
                new DataContractJsonSerializer(jsonObject.GetType()).WriteObject(ms, jsonObject);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

    }
}
