using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Platform.Scripts.Platform.Utils
{
    /// <summary>
    /// XML round trip of the config tables: the proxies read their file text with DESerializer and
    /// write back what XmlSerialize returns.
    /// </summary>
    public static class DataUtil
    {
        public static T DESerializer<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        public static string XmlSerialize<T>(T obj)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Encoding = new UTF8Encoding(false),
                Indent = true
            };
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    serializer.Serialize(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    public static class MathUtil
    {
        /// <summary>
        /// A shuffled copy: same items, same count, each once; the list passed in is not changed.
        /// </summary>
        public static List<T> GetRandomList<T>(List<T> list)
        {
            List<T> result = new List<T>(list);
            for (int i = result.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T tmp = result[i];
                result[i] = result[j];
                result[j] = tmp;
            }
            return result;
        }
    }
}
