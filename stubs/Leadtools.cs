// Stand-in for the LEADTOOLS imaging and OCR SDK, which is commercial and not had here. It holds
// only the members that the converter calls: pdftoppm renders PDF pages, tesseract recognizes
// them, and iTextSharp, the Open XML SDK and NPOI write the documents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Stubs;

namespace Leadtools
{
    public static class RasterSupport
    {
        /// <summary>
        /// Nothing is kept from a licence to forget.
        /// </summary>
        public static void ResetLicense()
        {
        }

        /// <summary>
        /// Reads the licence file, so a missing one fails; the key is not judged.
        /// </summary>
        public static void SetLicense(string licensePath, string developerKey)
        {
            File.ReadAllBytes(licensePath);
        }
    }

    /// <summary>
    /// A loaded image: one image file a page.
    /// </summary>
    public class RasterImage
    {
        internal RasterImage(List<string> pageFiles)
        {
            PageFiles = pageFiles;
        }

        internal List<string> PageFiles { get; }

        public int PageCount
        {
            get { return PageFiles.Count; }
        }
    }
}

namespace Leadtools.Codecs
{
    public class RasterCodecs
    {
        /// <summary>
        /// A PDF is rendered to one PNG a page in a folder beside it; any other image is one page.
        /// </summary>
        public RasterImage Load(string fileName)
        {
            string file = Tools.NativePath(fileName);
            byte[] head = new byte[4];
            using (FileStream stream = File.OpenRead(file))
                stream.Read(head, 0, head.Length);
            if (Encoding.ASCII.GetString(head) != "%PDF")
                return new RasterImage(new List<string> { file });

            string pagesFolder = file + ".pages";
            Directory.CreateDirectory(pagesFolder);
            Tools.Run("pdftoppm", "-r 200 -png \"" + file + "\" \"" + Path.Combine(pagesFolder, "page") + "\"");
            return new RasterImage(Directory.GetFiles(pagesFolder, "page-*.png").OrderBy(page => page, StringComparer.Ordinal).ToList());
        }
    }
}

namespace Leadtools.Forms.Ocr
{
    public enum OcrEngineType
    {
        Professional
    }

    public static class OcrEngineManager
    {
        public static IOcrEngine CreateEngine(OcrEngineType engineType, bool useThunkServer)
        {
            return new OcrEngine();
        }
    }

    public interface IOcrEngine : IDisposable
    {
        OcrDocumentManager DocumentManager { get; }
        DocumentWriter DocumentWriterInstance { get; }
        void Startup(RasterCodecs codecs, object workDirectory, object startupParameters, string engineDirectory);
        void Shutdown();
    }

    public interface IOcrDocument
    {
        IOcrEngine Engine { get; }
        OcrPageCollection Pages { get; }
        DocumentWriter DocumentWriterInstance { get; }
        void Save(string fileName, DocumentFormat format, object callback);
    }

    /// <summary>
    /// tesseract runs once a page with its own language data, so starting and stopping hold no
    /// work.
    /// </summary>
    internal class OcrEngine : IOcrEngine
    {
        public OcrEngine()
        {
            DocumentManager = new OcrDocumentManager(this);
        }

        public OcrDocumentManager DocumentManager { get; }

        public DocumentWriter DocumentWriterInstance { get; } = new DocumentWriter();

        public void Startup(RasterCodecs codecs, object workDirectory, object startupParameters, string engineDirectory)
        {
        }

        public void Shutdown()
        {
        }

        public void Dispose()
        {
        }
    }

    public class OcrDocumentManager
    {
        private readonly IOcrEngine _engine;

        internal OcrDocumentManager(IOcrEngine engine)
        {
            _engine = engine;
        }

        public IOcrDocument CreateDocument()
        {
            return new OcrDocument(_engine);
        }
    }

    internal class OcrDocument : IOcrDocument
    {
        public OcrDocument(IOcrEngine engine)
        {
            Engine = engine;
        }

        public IOcrEngine Engine { get; }

        public OcrPageCollection Pages { get; } = new OcrPageCollection();

        public DocumentWriter DocumentWriterInstance
        {
            get { return Engine.DocumentWriterInstance; }
        }

        /// <summary>
        /// The User format is the recognized text of the pages, split by form feeds.
        /// </summary>
        public void Save(string fileName, DocumentFormat format, object callback)
        {
            if (format != DocumentFormat.User)
                throw new NotSupportedException(format.ToString());
            File.WriteAllText(fileName, string.Join("\f", Pages.Select(page => page.Text)));
        }
    }

    public class OcrPageCollection : List<OcrPage>
    {
        /// <summary>
        /// Adds pages first to last of image, counted from 1; last -1 is the image's last page.
        /// </summary>
        public void AddPages(RasterImage image, int firstPageNumber, int lastPageNumber, object callback)
        {
            if (lastPageNumber == -1)
                lastPageNumber = image.PageCount;
            for (int number = firstPageNumber; number <= lastPageNumber; number++)
                Add(new OcrPage(image.PageFiles[number - 1]));
        }
    }

    public class OcrPage
    {
        private readonly string _imageFile;

        internal OcrPage(string imageFile)
        {
            _imageFile = imageFile;
        }

        internal string Text { get; private set; } = string.Empty;

        /// <summary>
        /// tesseract finds its own zones when it recognizes.
        /// </summary>
        public void AutoZone(object callback)
        {
        }

        /// <summary>
        /// The adaptive threshold reads light text, such as a demo stamp, as well.
        /// </summary>
        public void Recognize(object callback)
        {
            Text = Tools.Run("tesseract", "\"" + _imageFile + "\" stdout -c thresholding_method=1");
        }
    }
}

namespace Leadtools.Forms.DocumentWriters
{
    public enum DocumentFormat
    {
        User,
        Doc,
        Docx,
        Rtf,
        Xls,
        Text,
        Xps,
        Pdf,
        Html
    }

    public class DocumentOptions
    {
    }

    public class DocDocumentOptions : DocumentOptions
    {
        public bool Framed { get; set; }
    }

    public class DocxDocumentOptions : DocumentOptions
    {
        public bool Framed { get; set; }
    }

    public class RtfDocumentOptions : DocumentOptions
    {
        public bool Framed { get; set; }
    }

    public class XlsDocumentOptions : DocumentOptions
    {
    }

    public class TextDocumentOptions : DocumentOptions
    {
    }

    public class XpsDocumentOptions : DocumentOptions
    {
    }

    public class PdfDocumentOptions : DocumentOptions
    {
    }

    public class HtmlDocumentOptions : DocumentOptions
    {
    }

    public class DocumentWriter
    {
        private readonly Dictionary<DocumentFormat, DocumentOptions> _options = new Dictionary<DocumentFormat, DocumentOptions>
        {
            { DocumentFormat.Doc, new DocDocumentOptions() },
            { DocumentFormat.Docx, new DocxDocumentOptions() },
            { DocumentFormat.Rtf, new RtfDocumentOptions() },
            { DocumentFormat.Xls, new XlsDocumentOptions() },
            { DocumentFormat.Text, new TextDocumentOptions() },
            { DocumentFormat.Xps, new XpsDocumentOptions() },
            { DocumentFormat.Pdf, new PdfDocumentOptions() },
            { DocumentFormat.Html, new HtmlDocumentOptions() }
        };

        public DocumentOptions GetOptions(DocumentFormat format)
        {
            return _options[format];
        }

        /// <summary>
        /// Writes the text of a file saved in the User format as a document of the given format.
        /// </summary>
        public void Convert(string inputFileName, string outputFileName, DocumentFormat format)
        {
            Tools.WriteText(File.ReadAllText(inputFileName), Tools.NativePath(outputFileName), format);
        }
    }
}
