using System;
using System.IO;
using System.Xml.Serialization;

namespace Velravan.Utilities
{
    /// <summary>
    /// Reads and writes an object as XML with XmlSerializer. A file that can't be read throws.
    /// </summary>
    public static class XmlSettings
    {
        public static object loadXml(string path, Type type)
        {
            using (FileStream stream = File.OpenRead(path))
                return new XmlSerializer(type).Deserialize(stream);
        }

        public static void saveXml(object settings, Type type, string path)
        {
            using (FileStream stream = File.Create(path))
                new XmlSerializer(type).Serialize(stream, settings);
        }
    }
}
