/*
 * Checks that AppCache takes Setting.xml from the program folder, and that the XML reader in Utils
 * refuses a document type declaration.
 */
using System;
using System.IO;
using System.Xml;
using PdfToWordConverter.Library;
using PdfToWordConverter.Library.Helpers;
using PdfToWordConverter.Library.Models;
using Xunit;

namespace Tests
{
    public class SettingTests
    {
        [Fact]
        public void AppCacheReadsSettingXmlFromTheProgramFolder()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.xml");
            Setting setting = new Setting();
            setting.IsDeskew = true;
            setting.IsBorderRemove = true;
            // The file is written before AppCache.Setting is first read here. The two flags set to
            // true read true, and IsSmooth keeps its default of false.
            Utils.SerializeToXml(setting, file);
            try
            {
                Assert.True(AppCache.Setting.IsDeskew);
                Assert.True(AppCache.Setting.IsBorderRemove);
                Assert.False(AppCache.Setting.IsSmooth);
            }
            finally
            {
                // The delete sits in finally so that a failed assert does not leave Setting.xml in
                // the program folder.
                File.Delete(file);
            }
        }

        [Fact]
        public void ADoctypeIsRefused()
        {
            string file = Path.GetTempFileName();
            // The DOCTYPE declares an entity that would expand to "true" inside IsDeskew.
            File.WriteAllText(file, "<!DOCTYPE Setting [<!ENTITY on \"true\">]><Setting><IsDeskew>&on;</IsDeskew></Setting>");
            try
            {
                Exception exception = Assert.Throws<InvalidOperationException>(() => Utils.DeserializeFromXml<Setting>(file));
                // The XmlException arrives wrapped in the InvalidOperationException that
                // deserialization throws.
                Assert.IsType<XmlException>(exception.InnerException);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
