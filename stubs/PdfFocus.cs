// Stand-in for the PDF Focus SDK, which is commercial and not had here. It holds only the members
// that the converter calls: pdftotext reads the pages and iTextSharp writes them as RTF.
using System;
using iTextSharp.text.pdf;
using Leadtools.Forms.DocumentWriters;
using Stubs;

namespace SautinSoft
{
    public class PdfFocus
    {
        private string _pdfFile;

        public string Serial { get; set; }

        public CWordOptions WordOptions { get; } = new CWordOptions();

        /// <summary>
        /// 0 when the opened file is no readable PDF.
        /// </summary>
        public int PageCount { get; private set; }

        public void OpenPdf(string fileName)
        {
            _pdfFile = Tools.NativePath(fileName);
            try
            {
                PdfReader reader = new PdfReader(_pdfFile);
                PageCount = reader.NumberOfPages;
                reader.Close();
            }
            catch (Exception)
            {
                PageCount = 0;
            }
        }

        /// <summary>
        /// Forgets the opened file; OpenPdf keeps no handle on it.
        /// </summary>
        public void ClosePdf()
        {
            _pdfFile = null;
            PageCount = 0;
        }

        /// <summary>
        /// Writes the text of pages fromPage to toPage as an RTF document; text over graphics
        /// keeps the page layout.
        /// </summary>
        public void ToWord(string wordFileName, int fromPage, int toPage)
        {
            string layout = WordOptions.RenderMode == CWordOptions.eRenderMode.TransparentTextOverGraphics ? "-layout " : "";
            string text = Tools.Run("pdftotext", layout + "-enc UTF-8 -f " + fromPage + " -l " + toPage + " \"" + _pdfFile + "\" -");
            Tools.WriteText(text, Tools.NativePath(wordFileName), DocumentFormat.Rtf);
        }

        public class CWordOptions
        {
            public eRenderMode RenderMode { get; set; }

            public enum eRenderMode
            {
                FlowingTextWithPictures,
                TransparentTextOverGraphics
            }
        }
    }
}
