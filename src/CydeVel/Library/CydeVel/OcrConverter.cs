using System;

namespace CydeVel.Library.CydeVel
{
    /// <summary>
    /// The folder of the OCR files.
    /// </summary>
    public static class OcrConverter
    {
        /// <summary>
        /// The program's folder, ending in a separator; convert.deb and tessdata ship there.
        /// </summary>
        public static string GetExecutablePath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
