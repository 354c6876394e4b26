// Stand-in for the product's update service (a host program, not rebuilt here): the service keeps its
// state as files in one folder, named by the environment variable TORRITIX_SERVICE_DATA, and every
// answer of this stand-in is computed from those files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Torritix.Asimov
{
    internal static class ServiceData
    {
        /// <summary>
        /// The full path of a file of the service's data folder; without TORRITIX_SERVICE_DATA the folder
        /// is TorritixService in the temporary folder.
        /// </summary>
        public static string FilePath(string name)
        {
            string folder = Environment.GetEnvironmentVariable("TORRITIX_SERVICE_DATA");
            return Path.Combine(string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "TorritixService") : folder, name);
        }

        /// <summary>
        /// The text of a file of the data folder, or null when it does not exist.
        /// </summary>
        public static string Read(string name)
        {
            string path = FilePath(name);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static void Write(string name, string text)
        {
            string path = FilePath(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Reads an XML file of the data folder, or returns the default value when it does not exist.
        /// </summary>
        public static T ReadXml<T>(string name, string rootElement)
        {
            string path = FilePath(name);
            if (!File.Exists(path))
            {
                return default(T);
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(rootElement)).Deserialize(stream);
            }
        }

        /// <summary>
        /// The value of a name=value line of the file "settings", or the default value when the name is absent.
        /// </summary>
        public static string ReadSetting(string name, string defaultValue)
        {
            string line = ReadLines("settings").FirstOrDefault(setting => setting.StartsWith(name + "=", StringComparison.Ordinal));
            return line == null ? defaultValue : line.Substring(name.Length + 1);
        }

        /// <summary>
        /// Writes a name=value line of the file "settings", in place of the earlier value of that name.
        /// </summary>
        public static void WriteSetting(string name, string value)
        {
            string[] lines = ReadLines("settings").Where(setting => !setting.StartsWith(name + "=", StringComparison.Ordinal)).ToArray();
            WriteLines("settings", lines.Concat(new[] { name + "=" + value }));
        }

        public static void WriteLines(string name, IEnumerable<string> lines)
        {
            Write(name, string.Join(Environment.NewLine, lines) + Environment.NewLine);
        }

        /// <summary>
        /// The lines of a file of the data folder that are not empty; none when it does not exist.
        /// </summary>
        public static string[] ReadLines(string name)
        {
            return (Read(name) ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
