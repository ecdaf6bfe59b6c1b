using System;
using System.IO;

namespace CydeVel.Library.CydeVel
{
    /// <summary>
    /// The folders the converter stages its files in.
    /// </summary>
    public static class ConverterWrapper
    {
        /// <summary>
        /// The program's folder, ending in a separator; convert.deb and 4lead.deb ship there.
        /// </summary>
        public static string GetExecutablePath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// One fixed folder under the system temp path, so that a caller can put 4.deb there
        /// before a batch. The batch deletes it when it ends.
        /// </summary>
        public static string GetTempPath()
        {
            return Path.Combine(Path.GetTempPath(), "CydeVel");
        }
    }
}
