/*
 * Keeps one process-wide Setting, loaded from Setting.xml in the application's base directory, or
 * a fresh default when that file is absent.
 */
using System;
using System.IO;

using PdfToWordConverter.Library.Helpers;

using PdfToWordConverter.Library.Models;


namespace PdfToWordConverter.Library

{

    public static class AppCache
    {
        public static string SettingFile;

        private static Setting _setting;
        public static Setting Setting
        {
            get { return _setting; }
            set { _setting = value; }
        }

        /// <summary>
        /// Runs once before first use of the class. Any error while reading the file surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static AppCache()
        {
            SettingFile = AppDomain.CurrentDomain.BaseDirectory + "\\Setting.xml";
            if (File.Exists(SettingFile))
                Setting = Utils.DeserializeFromXml<Setting>(SettingFile);
            else
                Setting = new Setting();
        }
    }
}
