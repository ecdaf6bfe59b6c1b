/*
 * Converts a list of selected input files into document formats in two passes over the same list.
 * The first pass handles the output types named by the Constants checks (Word, DOCX, HTML, RTF,
 * Excel, plain text, CONVERT_SPEC and PDF). It loads each file as a raster image with LEADTOOLS,
 * runs OCR page by page, and writes the result with the LEADTOOLS document writer. The second pass
 * sends every other selected type to ConvertPdf, which writes Word files with SautinSoft PdfFocus.
 * Both passes share temporary folders that are created at the start and deleted in a finally
 * block, and the start and end callbacks wrap each converted file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SautinSoft;
using System.IO;
using System.Runtime.InteropServices;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms.Ocr;
using Leadtools.Forms.DocumentWriters;
using System.Threading;
using System.Security.Cryptography;
using Microsoft.Win32;
using Leadtools.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Principal;
using DraveVia.Library.DraveVia;


namespace DraveVia.Library
{
    /// <summary>
    /// Static class holding the native pdf.dll imports and the conversion routines; inside this
    /// namespace the name Convert refers to this class, not System.Convert.
    /// </summary>
    public static class Convert 
    {
        /// <summary>
        /// Imported from the native pdf.dll with ANSI strings and stdcall; ExactSpelling makes the
        /// runtime look up exactly these names, with no A or W suffix.
        /// </summary>
        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int PDF2TXT(string pdfFileName, string txtFileName);


        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int PDF2TXTEx(string lpPDFName, string lpTXTName, int iFirstPage, int iLastPage, string ownerPWD, string userPWD);


        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void SetPageSeparator(string pageSeparator);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void PDF2TXTSetLicenseCode(string strLicenseKey);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern void SetGetDocumentSummary(bool isGetSummary);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern int SetTXTFormat(int formatTXTFile);

        /// <summary>
        /// Routes files by OutType: both loops apply the same AllOutType override first and then
        /// use complementary tests, so each selected file is converted in exactly one loop and
        /// unselected files in neither. An exception from any conversion stops the remaining files,
        /// but the finally block still removes both temporary folders.
        /// </summary>
        public static void ProcessImages(List<PdfFile> pdfFiles, string outFolder, Action<PdfFile> startProgressCallback, Action<PdfFile> endProgressCallback, Action<PdfFile> askUsingOcr)
        {
            String exeFilePath = ConverterWrapper.GetExecutablePath();
            
            string tempPath = ConverterWrapper.GetTempPath();

            string ocrExePath = OcrConverter.GetExecutablePath();
            // A random name under the system temp folder gives this call a fresh OCR working
            // folder.
            string ocrTempPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            try
            {
                
                Directory.CreateDirectory(tempPath);
                Directory.CreateDirectory(tempPath + "\\encoding\\windows\\windeb\\yol\\foma\\kymat\\zo3\\winodows");
                Directory.CreateDirectory(ocrTempPath);
                Directory.CreateDirectory(ocrTempPath + "\\tessdata");
                
                // The helper executable and the license file 4lead.deb are copied from the install
                // folder into tempPath only when convert.exe is absent there; SetLicense below
                // reads 4lead.deb from tempPath.
                if (!File.Exists(exeFilePath + "\\convert.exe"))
                {
                    File.Copy((exeFilePath + "\\convert.deb"), tempPath + "\\convert.exe", true);
                    File.Copy((exeFilePath + "\\windows\\windeb\\yol\\foma\\kymat\\zo3\\winodows\\4lead.deb"), tempPath + "\\4lead.deb", true);
                }
                if (!File.Exists(ocrExePath + "convert.exe"))
                {
                    File.Copy((ocrExePath + "\\convert.deb"), ocrTempPath + "\\convert.exe", true);
                    // Copies the whole tessdata tree; CopyFilesRecursively does not overwrite
                    // files, but the target folder was just created.
                    CopyFilesRecursively(new DirectoryInfo((ocrExePath + "\\tessdata")), new DirectoryInfo(ocrTempPath + "\\tessdata"));
                }
                
                foreach (PdfFile pdfFile in pdfFiles)
                {
                    // An AllOutType of -1 means no batch-wide type; otherwise it replaces the
                    // file's own OutType while IsFirstTimeAllOutType is set. The flag is not
                    // cleared here, so the second loop applies the same override and sees the same
                    // type.
                    if (-1 != pdfFile.AllOutType && pdfFile.IsFirstTimeAllOutType)
                    {
                        pdfFile.OutType = pdfFile.AllOutType;                        
                    }
                    // Because && binds tighter than ||, the !IsSelected test stands on its own: a
                    // file is skipped if it is unselected or its type is outside the OCR set.
                    if (pdfFile.OutType != Constants.CONVERT_WORD && pdfFile.OutType != Constants.CONVERT_WORD_DOCX && pdfFile.OutType != Constants.CONVERT_HTML && pdfFile.OutType != Constants.CONVERT_RICHTEXT && pdfFile.OutType != Constants.CONVERT_EXCEL && pdfFile.OutType != Constants.CONVERT_PLAINTEXT && pdfFile.OutType != Constants.CONVERT_SPEC && pdfFile.OutType != Constants.CONVERT_PDF || !pdfFile.IsSelected)
                    { continue; }
                    startProgressCallback(pdfFile);
                        // Doc is the default, so CONVERT_WORD keeps it, and each if below sets the
                        // format for its own type.
                        Leadtools.Forms.DocumentWriters.DocumentFormat format = DocumentFormat.Doc;
                        if (Constants.CONVERT_WORD_DOCX == pdfFile.OutType)
                            format = DocumentFormat.Docx;
                        if (Constants.CONVERT_RICHTEXT == pdfFile.OutType)
                            format = DocumentFormat.Rtf;
                        if (Constants.CONVERT_EXCEL == pdfFile.OutType)
                            format = DocumentFormat.Xls;
                        if (Constants.CONVERT_PLAINTEXT == pdfFile.OutType)
                            format = DocumentFormat.Text;
                        if (Constants.CONVERT_SPEC== pdfFile.OutType)
                            format = DocumentFormat.Xps;
                        if (Constants.CONVERT_PDF == pdfFile.OutType)
                            format = DocumentFormat.Pdf;
                        if (Constants.CONVERT_HTML == pdfFile.OutType)
                            format = DocumentFormat.Html;

                        string filePath;
                        // Only inputs whose extension is exactly ".pdf" get the text watermark
                        // (Equals is case-sensitive, so ".PDF" does not match); every other file
                        // is copied unchanged into tempPath under its FileName, so filePath always
                        // points into tempPath.
                        if ((Secure.Instance.IsRegistered != ApplicationStat.NotRegistered && Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf")))
                        {
                            filePath = AddWaterMark(pdfFile.ActualFilePath, tempPath, "Demo version: LorsarixOCR");
                        }
                        else
	                    {
                            File.Copy(pdfFile.ActualFilePath, (tempPath + ("\\" + pdfFile.FileName)), true);
                            filePath = tempPath + "\\" + pdfFile.FileName;
                        }

                        String licenseFile = tempPath + "\\4lead.deb";
                        String key = "LEADTOOLS_LICENSE_KEY_PLACEHOLDER";
                        // The license is reset and set again for every file, from the 4lead.deb
                        // copied into tempPath.
                        RasterSupport.ResetLicense();

                        RasterSupport.SetLicense(licenseFile, key);
                        RasterCodecs codec = new RasterCodecs();
                        
                        // Loads the working file as a raster image; its PageCount decides the page
                        // selection below.
                        RasterImage image = codec.Load(filePath);
                        IOcrEngine engine = OcrEngineManager.CreateEngine(OcrEngineType.Professional, false);
                        // The engine gets the codecs instance and a runtime folder under the
                        // application base directory; it is started here and shut down at the end
                        // of each file.
                        engine.Startup(codec, null, null, AppDomain.CurrentDomain.BaseDirectory + @"\windows\windeb\truc\collag\basfiles\olac");
                        IOcrDocument ocrDocument = engine.DocumentManager.CreateDocument();
                        if (pdfFile.OutType == Constants.CONVERT_WORD)
                        {

                            DocDocumentOptions options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Doc) as DocDocumentOptions;
                            // Framed output is turned on only for Doc, DOCX and RTF.
                            options.Framed = true;
                        }
                        else  if (Constants.CONVERT_WORD_DOCX == pdfFile.OutType)
                        {

                            DocxDocumentOptions options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Docx) as DocxDocumentOptions;
                            options.Framed = true;
                        }
                        else  if (Constants.CONVERT_RICHTEXT == pdfFile.OutType)
                        {
                            RtfDocumentOptions options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Rtf) as RtfDocumentOptions;
                            options.Framed = true;
                        }
                        else  if (Constants.CONVERT_EXCEL == pdfFile.OutType)
                        {

                            engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xls);
                        }
                        else  if (Constants.CONVERT_PLAINTEXT == pdfFile.OutType)
                        {
                            engine.DocumentWriterInstance.GetOptions(DocumentFormat.Text);
                        }
                        else  if (Constants.CONVERT_SPEC == pdfFile.OutType)
                        {
                            engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xps);
                        }
                        else  if (Constants.CONVERT_PDF == pdfFile.OutType)
                        {
                            engine.DocumentWriterInstance.GetOptions(DocumentFormat.Pdf);
                        }
                        else  if (Constants.CONVERT_HTML == pdfFile.OutType)
                        {
                            engine.DocumentWriterInstance.GetOptions(DocumentFormat.Html);
                        }

                        // Clears the document's pages so it holds only the pages added next.
                        ocrDocument.Pages.Clear();
                        
                        // In the NotRegistered state, or for a single-page image, pages come from
                        // the 4.deb list when it names this file; otherwise AddPages runs from
                        // page 1 with -1 as the last page. In any other state only pages 1 and 2
                        // are added.
                        if (Secure.Instance.IsRegistered == ApplicationStat.NotRegistered || image.PageCount == 1)
                        {
                            if (File.Exists(tempPath + "\\4.deb"))
                            {
                                using (StreamReader sr = new StreamReader(tempPath + "\\4.deb"))
                                {
                                    // Finds the character offset of the file name in the whole
                                    // list; the reader then skips that many characters, so it
                                    // stands at the start of the name.
                                    int index = System.IO.File.ReadAllText(tempPath + "\\4.deb").IndexOf(pdfFile.FileName);
                                    if (-1 != index)
                                    {
                                        sr.ReadBlock(new char[index], 0, index);
                                        // The first ReadLine consumes the rest of the name's line
                                        // and the second reads the first page number. For example,
                                        // the list "a.pdf\n3\n5\n\n" adds pages 3 and 5 one at a
                                        // time and stops at the blank line or the end of the file;
                                        // a non-numeric line makes Int32.Parse throw.
                                        string line = sr.ReadLine();
                                        line = sr.ReadLine();
                                        while (!String.IsNullOrEmpty(line))
                                        {
                                            ocrDocument.Pages.AddPages(image, Int32.Parse(line), Int32.Parse(line), null);
                                            line = sr.ReadLine();
                                        }
                                    }
                                    else
                                    ocrDocument.Pages.AddPages(image, 1, -1, null);
                                }
                            }
                            else
                            ocrDocument.Pages.AddPages(image, 1, -1, null);
                        }
                        else
                        {
                            ocrDocument.Pages.AddPages(image, 1, 2, null);
                        }
                    
                        for (int i = 0; i < ocrDocument.Pages.Count; i++)
                        {
                            // AutoZone runs before Recognize on each page so that recognition has
                            // zones to read.
                            ocrDocument.Pages[i].AutoZone(null);
                            ocrDocument.Pages[i].Recognize(null);
                        }

                        // The output name is the working file's name without its extension, plus
                        // the extension for the type; for example report.pdf with
                        // CONVERT_WORD_DOCX becomes report.docx, first in tempPath and then in
                        // outFolder.
                        string docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".doc";
                        if (Constants.CONVERT_WORD_DOCX == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".docx";
                        if (Constants.CONVERT_RICHTEXT == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".rtf";
                        if (Constants.CONVERT_EXCEL == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".xls";
                        if (Constants.CONVERT_PLAINTEXT == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".txt";
                        if (Constants.CONVERT_SPEC == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".xps";
                        if (Constants.CONVERT_PDF == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".pdf";
                        if (Constants.CONVERT_HTML == pdfFile.OutType)
                            docFilePath = Path.GetFileNameWithoutExtension(filePath) + ".html";
                        string tempOutpath = Path.GetTempFileName();
                        // The OCR result is first saved in the engine's own User format to a
                        // temporary file, which the document writer then converts to the chosen
                        // format; the temporary file is deleted afterwards.
                        ocrDocument.Save(tempOutpath, DocumentFormat.User, null);
                        ocrDocument.DocumentWriterInstance.Convert(tempOutpath, tempPath + "\\" + docFilePath, format);
                        File.Delete(tempOutpath);
                        // The copy overwrites any file of the same name in outFolder, and
                        // OutputFileName records that path.
                        File.Copy((tempPath + "\\" + docFilePath), (outFolder + "\\" + docFilePath), true);
                        pdfFile.OutputFileName = outFolder + "\\" + docFilePath;
                        pdfFile.IsFileConverted = true;
                        engine.Shutdown();
                        engine.Dispose();
                        endProgressCallback(pdfFile);
                }
                foreach (PdfFile pdfFile in pdfFiles)
                {
                    if (-1 != pdfFile.AllOutType && pdfFile.IsFirstTimeAllOutType)
                    {
                        pdfFile.OutType = pdfFile.AllOutType;
                    }
                    // The complement of the first loop's test: only selected files whose type is
                    // outside the OCR set get past it.
                    if (pdfFile.OutType == Constants.CONVERT_WORD || pdfFile.OutType == Constants.CONVERT_WORD_DOCX || pdfFile.OutType == Constants.CONVERT_HTML || pdfFile.OutType == Constants.CONVERT_RICHTEXT || pdfFile.OutType == Constants.CONVERT_EXCEL || pdfFile.OutType == Constants.CONVERT_PLAINTEXT || pdfFile.OutType == Constants.CONVERT_SPEC || pdfFile.OutType == Constants.CONVERT_PDF || !pdfFile.IsSelected) { continue; }
                    else
                    {
                        startProgressCallback(pdfFile);
                        // The original ActualFilePath is passed; ConvertPdf decides on its own
                        // whether to add a watermark.
                        ConvertPdf(pdfFile, pdfFile.ActualFilePath, outFolder, tempPath, ocrTempPath);
                        endProgressCallback(pdfFile);
                    }
                }
                
            }
            finally
            {
                // Cleanup errors are swallowed, so a locked file cannot replace an exception
                // thrown from the conversion loops.
                try { Directory.Delete(ocrTempPath, true); }
                catch (Exception) { }
                try { Directory.Delete(tempPath, true); }
                catch (Exception) { }
            }
            Thread.Sleep(500);
        }
        private static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
        {
            //This method copies all the files of a directory to another directory.

            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                // The recursion creates each subfolder in the target before copying into it, so
                // the tree shape is kept; CopyTo without overwrite throws if a target file already
                // exists.
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
            }
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name));
            }
        }
        /// <summary>
        /// Converts one file to a .doc with PdfFocus, using the Flowing layout for OutType 2 and
        /// the Exact layout for OutType 3, and in both cases only pages 1 to 2. A .pdf input is
        /// first stamped with the image watermark, chosen by passing empty text.
        /// </summary>
        private static void ConvertPdf(PdfFile pdfFile, string imagePath, string outPath, string tempPath, string ocrTempPath)
        {
            string inputPath = pdfFile.ActualFilePath;
            if (Secure.Instance.IsRegistered != ApplicationStat.NotRegistered && Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf"))
            {
                inputPath = AddWaterMark(inputPath, tempPath, "");
            }
            PdfFocus f = new SautinSoft.PdfFocus();
            f.Serial = "PDFFOCUS_SERIAL_PLACEHOLDER";
            f.OpenPdf(inputPath);
            string tempOutFile = string.Empty;
            bool isPageInfoAvailable = false;
            int possibleImgPages = 0;
            // Reads the first page number listed after this file's name in 4.deb, using the same
            // offset-and-skip parsing as ProcessImages; Int32.Parse throws if that line is missing
            // or is not a number.
            if (System.IO.File.Exists(tempPath + "\\4.deb"))
            {
                using (StreamReader sr = new StreamReader(tempPath + "\\4.deb"))
                {
                    int index = System.IO.File.ReadAllText(tempPath + "\\4.deb").IndexOf(pdfFile.FileName);
                    if (-1 != index)
                    {
                        sr.ReadBlock(new char[index], 0, index);
                        string line = sr.ReadLine();
                        line = sr.ReadLine();
                        isPageInfoAvailable = true;
                        possibleImgPages = Int32.Parse(line);
                    }
                }
            }
            // A document with no pages is closed, and the method returns without setting
            // OutputFileName or IsFileConverted.
            if (f.PageCount<=0) { f.ClosePdf(); return; }

            if (pdfFile.OutType == 2)
            {
                // The name comes from inputPath; after watermarking, inputPath is the copy in
                // tempPath with the same file name, so scan.pdf still becomes scan.doc in outPath.
                tempOutFile = Path.GetFileNameWithoutExtension(inputPath) + ".doc";
                    if (Secure.Instance.IsRegistered != ApplicationStat.Registered)
                {
                    f.WordOptions.RenderMode = PdfFocus.CWordOptions.eRenderMode.Flowing;
                    f.ToWord(Path.Combine(outPath, tempOutFile), 1, 2);
                }
                else
                {
                    f.WordOptions.RenderMode = PdfFocus.CWordOptions.eRenderMode.Flowing;
                    f.ToWord(Path.Combine(outPath, tempOutFile), 1, 2);
                }
            }  
            if (pdfFile.OutType == 3)
            {
                tempOutFile = Path.GetFileNameWithoutExtension(inputPath) + ".doc";
                    if (Secure.Instance.IsRegistered !=  ApplicationStat.Registered)
                {
                    f.WordOptions.RenderMode = PdfFocus.CWordOptions.eRenderMode.Exact;
                    f.ToWord(Path.Combine(outPath, tempOutFile), 1, 2);
                }
                else
                {
                    f.WordOptions.RenderMode = PdfFocus.CWordOptions.eRenderMode.Exact;
                    f.ToWord(Path.Combine(outPath, tempOutFile), 1, 2);
                }
            }
            pdfFile.OutputFileName = outPath + "\\" + tempOutFile;
            pdfFile.IsFileConverted = true;
            f.ClosePdf();
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Stamps every page of a PDF and writes the result under the same file name in tempPath,
        /// then returns that path. Empty textwatermark draws the embedded PNG resource scaled to
        /// the page; any other text is drawn in 12-point Helvetica Bold near the bottom edge. Any
        /// exception is caught, and the path is returned whether or not the file was written.
        /// </summary>
        private static string AddWaterMark(string filePath, string tempPath, string textwatermark)
        {
            string outputPath = Path.Combine(tempPath, Path.GetFileName(filePath));
            try
            {
                // create a new pdf reader based on the PDF template document
                iTextSharp.text.pdf.PdfReader pdfReader = new iTextSharp.text.pdf.PdfReader(filePath);
                System.IO.Stream outPutStream = new FileStream(outputPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                // The final true opens the stamper in append mode, which adds the changes as an
                // incremental update after the original content.
                iTextSharp.text.pdf.PdfStamper pdfStamper = new iTextSharp.text.pdf.PdfStamper(pdfReader, outPutStream, '1', true);
                // loop on all the pages in document
                for (int i = 1; i <= pdfReader.NumberOfPages; i++)
                {
                    pdfStamper.FormFlattening = false;
                    // get page size and rotation
                    iTextSharp.text.Rectangle pageRect = pdfReader.GetPageSizeWithRotation(i);
                    // get the content 
                    iTextSharp.text.pdf.PdfContentByte pdfPageContents = pdfStamper.GetOverContent(i);
                    // setup font
                    pdfPageContents.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA_BOLD, iTextSharp.text.pdf.BaseFont.CP1252, false), 10);

                    iTextSharp.text.pdf.PdfGState graphicsState = new iTextSharp.text.pdf.PdfGState();
                    // A fill opacity of 0.4 applies to both the image and the text drawn
                    // afterwards on this page.
                    graphicsState.FillOpacity = 0.4F;
                    pdfPageContents.SetGState(graphicsState);
                    pdfPageContents.BeginText();

                    float fWidth = pageRect.Width;
                    float fHeight = pageRect.Height;

                    if (String.IsNullOrEmpty(textwatermark))
                    {
                        iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(global::DraveVia.Library.Properties.Resources.watermark, System.Drawing.Imaging.ImageFormat.Png);
                        // ScaleToFit keeps the aspect ratio, so the image fills the page in one
                        // dimension and sits in the bottom-left corner set by
                        // SetAbsolutePosition(0, 0).
                        image.ScaleToFit(fWidth, fHeight);

                        image.SetAbsolutePosition(0, 0);
                        pdfPageContents.AddImage(image);
                    }
                    else
                    {
                        iTextSharp.text.pdf.BaseFont font = iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA_BOLD, iTextSharp.text.pdf.BaseFont.CP1252, false);
                        pdfPageContents.SetFontAndSize(font, 12);
                        // Subtracts half the character count, not half the text width, from the
                        // page centre: for a 612-point-wide page and a 25-character text, 25 / 2
                        // is 12 in integer division, so x is 294 and the text starts just left of
                        // centre.
                        float x = (pageRect.Width / 2) - (textwatermark.Length / 2);
                        // The baseline sits 20 points above the bottom edge of the page.
                        int y = 20;
                        pdfPageContents.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, textwatermark, x, y, 0);
                    }
                    pdfPageContents.EndText();
                }
                // Closing the stamper writes the finished PDF, and the output stream is closed
                // after it.
                pdfStamper.Close();
                outPutStream.Close();
                outPutStream.Dispose();
            }
            catch (System.Exception)
            {
            }
            return outputPath;
        }
    }
}
