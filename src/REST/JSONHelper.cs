using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Com.DocuSign.DSA.REST
{
    /// <summary>
    /// JSON over DataContractJsonSerializer. The REST classes carry no attributes, so their public
    /// fields and read/write properties are the JSON members, under their own names (case matters).
    /// </summary>
    internal static class JSONHelper
    {
        public static string Serialize<T>(T obj)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Throws when the text is not a JSON object of T's shape, so callers can try another type
        /// (ErrorResponseData) on the same text. DataContractJsonSerializer alone would accept a
        /// foreign object: it skips members it does not know and leaves missing ones at their
        /// defaults. So the top-level members are checked first: the text must be a JSON object
        /// (not null, an array or a scalar), and each of its member names must be a public field or
        /// read/write property of T. Members of T missing from the text are allowed, and nested
        /// objects are not checked. Text that is not JSON, or a value of the wrong JSON type for
        /// its member, throws in the reader or the serializer.
        /// </summary>
        public static T Deserialize<T>(string json)
        {
            if (json == null)
            {
                throw new ArgumentNullException("json");
            }
            // Mono's JSON reader closes an object cut short right after a member value without
            // complaint, so the text itself must end with the object's closing brace.
            if (!json.TrimEnd().EndsWith("}", StringComparison.Ordinal))
            {
                throw new SerializationException(string.Format("JSON text is not a whole object, expected {0}", typeof(T).Name));
            }
            byte[] data = Encoding.UTF8.GetBytes(json);
            CheckTopLevelMembers(typeof(T), data);
            var serializer = new DataContractJsonSerializer(typeof(T));
            using (var stream = new MemoryStream(data))
            {
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Reads the text through the JSON-to-XML mapping of JsonReaderWriterFactory: the root
        /// element has type="object" for a JSON object, and each member is a child element named
        /// after the member (a name that is no valid XML name becomes an "item" element, which
        /// then matches no member of T).
        /// </summary>
        private static void CheckTopLevelMembers(Type type, byte[] data)
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(data, XmlDictionaryReaderQuotas.Max))
            {
                reader.MoveToContent();
                if (reader.GetAttribute("type") != "object")
                {
                    throw new SerializationException(string.Format("JSON text is not an object, expected {0}", type.Name));
                }
                if (reader.IsEmptyElement)
                {
                    return;
                }
                reader.ReadStartElement();
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    string name = reader.LocalName;
                    if (!HasMember(type, name))
                    {
                        throw new SerializationException(string.Format("JSON member '{0}' is not a member of {1}", name, type.Name));
                    }
                    reader.Skip();
                }
            }
        }

        private static bool HasMember(Type type, string name)
        {
            if (type.GetField(name, BindingFlags.Public | BindingFlags.Instance) != null)
            {
                return true;
            }
            PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.CanRead && property.CanWrite;
        }
    }
}
