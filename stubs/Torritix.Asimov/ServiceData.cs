// Stand-in for the product's update service (a host program, not rebuilt here): the service keeps its
// state as files in one folder, named by the environment variable TORRITIX_SERVICE_DATA, and every
// answer of this stand-in is computed from those files.
using System;
using System.IO;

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
    }
}
