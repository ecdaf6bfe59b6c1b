/*
 * Converts a batch of PdfFile entries into output documents along two paths. ProcessImages first
 * creates working folders and copies helper files into them. It then makes two passes over the
 * list. The first pass runs OutType values 0, 1 and 4 to 9 through the LEADTOOLS OCR engine. The
 * second pass sends every other OutType to ConvertPdf, which writes Word output through PdfFocus.
 * Both paths can read a page list from 4.deb in the working folder, and an unregistered copy may
 * stamp .pdf input through AddWaterMark before converting it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms.Ocr;
using System.Runtime.InteropServices;
using CydeVel.Library.CydeVel;
using Leadtools.Forms.DocumentWriters;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace CydeVel.Library
{
    /// <summary>
    /// provides convertion methods.
    /// </summary>
    public static class Convert
    {
        /// <summary> Converts PDF file to Text</summary>
        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int PDF2TXT(string pdfFileName, string txtFileName);

        /// <summary>
        /// Like the other pdf.dll imports, this uses stdcall with ANSI string marshalling.
        /// ExactSpelling means the export must carry exactly this name, with no A or W suffix
        /// tried, and SetLastError lets Marshal.GetLastWin32Error read the native error code. None
        /// of these imports is called from this class.
        /// </summary>
        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int PDF2TXTEx(string lpPDFName, string lpTXTName, int iFirstPage, int iLastPage, string ownerPWD, string userPWD);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern void SetPageSeparator(string pageSeparator);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern void PDF2TXTSetLicenseCode(string strLicenseKey);

        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern void SetGetDocumentSummary(bool isGetSummary);

        /// <summary> Type format txt</summary>
        /// <param name="formatTXTFile">formatTXTFile = 0 - Auto detect TXT File encoding. All symbols will be decoded. It is SLOW and recommend when one input pdf document has different encoding
        /// formatTXTFile = 1 - Decode only UTF-8. Require UTF-8 encoding source document, else don't decode. It is very fast.
        /// formatTXTFile = 2 - Do not decode symbols, leave in source form. It is very fast and recommend source doc in UTF-8 encoding.
        /// formatTXTFile = 3 - Decode only UTF-16LE. Use in some special cases. It is very fast.
        /// formatTXTFile = 4 - Decode only UTF-16BE. Use in some special cases. It is very fast.
        /// </param>
        [DllImport("pdf.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int SetTXTFormat(int formatTXTFile);

        /// <summary>
        /// Processes the images.
        /// </summary>
        /// <param name="pdfFiles">The PDF files.</param>
        /// <param name="outFolder">The out folder.</param>
        /// <param name="startProgressCallback">The start progress callback.</param>
        /// <param name="endProgressCallback">The end progress callback.</param>
        /// <param name="askUsingOcr"></param>
        public static void ProcessImages(List<PdfFile> pdfFiles, string outFolder, Action<PdfFile> startProgressCallback, Action<PdfFile> endProgressCallback, Action<PdfFile> askUsingOcr)
        {
            // convertPath and ocrConvertPath are the source folders holding the .deb files.
            // tempDir is the working folder for this batch. ocrTempDir is a new folder under the
            // system temp path, named from a random file name with its extension dropped, so each
            // call gets its own OCR folder.
            string convertPath = ConverterWrapper.GetExecutablePath();
            string tempDir = ConverterWrapper.GetTempPath();
            string ocrConvertPath = OcrConverter.GetExecutablePath();
            string ocrTempDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()));
            // Everything after the paths are resolved sits inside the try, so the finally block
            // removes both working folders even when a conversion throws.
            try
            {
                System.IO.Directory.CreateDirectory(tempDir);
                // CreateDirectory builds every missing level of this nested path in one call and
                // does nothing for levels that already exist.
                System.IO.Directory.CreateDirectory(tempDir + @"\encoding\windows\windeb\yol\foma\kymat\zo3\winodows");
                System.IO.Directory.CreateDirectory(ocrTempDir);
                // tessdata has to exist before the recursive copy below, because that copy writes
                // directly into it.
                System.IO.Directory.CreateDirectory(ocrTempDir + @"\tessdata");
                // convert.deb is copied into tempDir under the name convert.exe. 4lead.deb is
                // copied next to it, and the OCR path later passes that file to
                // RasterSupport.SetLicense as the license path.
                if (!System.IO.File.Exists(convertPath + @"\convert.exe"))
                {
                    System.IO.File.Copy(convertPath + @"\convert.deb", tempDir + @"\convert.exe", true);
                    System.IO.File.Copy(convertPath + @"\windows\windeb\yol\foma\kymat\zo3\winodows\4lead.deb", tempDir + @"\4lead.deb", true);
                }
                if (!System.IO.File.Exists(ocrConvertPath + "convert.exe"))
                {
                    System.IO.File.Copy(ocrConvertPath + @"\convert.deb", ocrTempDir + @"\convert.exe", true);
                    // Copies the whole tessdata tree, subfolders included, into this call's
                    // private OCR folder.
                    CopyFilesRecursively(new DirectoryInfo(ocrConvertPath + @"\tessdata"), new DirectoryInfo(ocrTempDir + @"\tessdata"));
                }

                // First pass, covering the OCR formats. An AllOutType other than -1 replaces the
                // file's OutType only while IsFirstTimeAllOutType is true. The OutType setter then
                // clears that flag, so the batch choice is applied once and a later per-file
                // choice is kept.
                foreach (var pdfFile in pdfFiles)
                {
                    if (-1 != pdfFile.AllOutType)
                    {
                        if (pdfFile.IsFirstTimeAllOutType)
                        {
                            pdfFile.OutType = pdfFile.AllOutType;
                        }
                    }
                    // Maps these OCR codes as 0 Doc, 1 Docx, 4 Rtf, 5 Xls, 6 Text, 7 Xps, 8 Pdf
                    // and 9 Html. Files that are not selected are skipped without any progress
                    // callbacks.
                    if (pdfFile.OutType == 0 || pdfFile.OutType == 1 || pdfFile.OutType == 9 || pdfFile.OutType == 4 || pdfFile.OutType == 5 ||
                        pdfFile.OutType == 6 || pdfFile.OutType == 7 || pdfFile.OutType == 8)
                    {
                        if (pdfFile.IsSelected)
                        {
                            startProgressCallback(pdfFile);

                            // Doc is the starting value, so OutType 0 needs no explicit check.
                            // Each of the other codes overwrites it.
                            DocumentFormat documentFormat = DocumentFormat.Doc;
                            if (1 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Docx;
                            if (4 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Rtf;
                            if (5 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Xls;
                            if (6 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Text;
                            if (7 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Xps;
                            if (8 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Pdf;
                            if (9 == pdfFile.OutType)
                                documentFormat = DocumentFormat.Html;

                            string filePath;
                            // On an unregistered copy, only files whose extension equals ".pdf" in
                            // an ordinal, case-sensitive comparison get the text footer. Both
                            // branches leave filePath pointing at a copy inside tempDir, so the
                            // original file is never the one OCR'd.
                            if (Secure.Instance.IsRegistered != ApplicationStat.Registered && System.IO.Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf"))
                            {
                                filePath = AddWaterMark(pdfFile.ActualFilePath, tempDir, "Demo version: IxdeRaOCR");
                            }
                            else
                            {
                                System.IO.File.Copy(pdfFile.ActualFilePath, tempDir + "\\" + pdfFile.FileName, true);
                                filePath = tempDir + "\\" + pdfFile.FileName;
                            }

                            var licensePath = tempDir + @"\4lead.deb";
                            var licenseDevKey =
                                "YOUR-LEADTOOLS-DEVELOPER-KEY";
                            // The license is reset and set again for every file, each time from
                            // the 4lead.deb copied into tempDir.
                            RasterSupport.ResetLicense();
                            RasterSupport.SetLicense(licensePath, licenseDevKey);

                            // A new codec set, image and OCR engine are created for each file. The
                            // engine is shut down and disposed only after its output has been
                            // saved.
                            RasterCodecs codecs = new RasterCodecs();

                            // Load our image
                            var img = codecs.Load(filePath);

                            // Create the OCR engine
                            IOcrEngine engine = OcrEngineManager.CreateEngine(OcrEngineType.Professional, false);
                            // Starts the engine with the codecs just created. Its runtime files
                            // come from a folder under the application base directory.
                            engine.Startup(codecs, null, null, AppDomain.CurrentDomain.BaseDirectory + @"\windows\windeb\truc\collag\basfiles\olac");

                            // Create a document, add the raster image to it then OCR it
                            IOcrDocument document = engine.DocumentManager.CreateDocument();

                            // Only Doc, Docx and Rtf get an option changed, with Framed set on the
                            // writer's options object. For the other formats the options are
                            // fetched and left as they are.
                            if (0 == pdfFile.OutType) // Set Options
                            {
                                DocDocumentOptions docOptions = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Doc) as DocDocumentOptions;
                                docOptions.Framed = true;
                            }
                            else if (1 == pdfFile.OutType) // Set Options
                            {
                                DocxDocumentOptions docXOptions = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Docx) as DocxDocumentOptions;
                                docXOptions.Framed = true;
                            }
                            else if (4 == pdfFile.OutType) // Set Options
                            {
                                RtfDocumentOptions rtfOptions = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Rtf) as RtfDocumentOptions;
                                rtfOptions.Framed = true;
                            }
                            else if (5 == pdfFile.OutType) // Set Options
                            {
                                engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xls);
                            }
                            else if (6 == pdfFile.OutType) // Set Options
                            {
                                engine.DocumentWriterInstance.GetOptions(DocumentFormat.Text);
                            }
                            else if (7 == pdfFile.OutType) // Set Options
                            {
                                engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xps);
                            }
                            else if (8 == pdfFile.OutType) // Set Options
                            {
                                engine.DocumentWriterInstance.GetOptions(DocumentFormat.Pdf);
                            }
                            else if (9 == pdfFile.OutType) // Set Options
                            {
                                engine.DocumentWriterInstance.GetOptions(DocumentFormat.Html);
                            }

                            // Pages is cleared so that the document holds only the pages added
                            // below.
                            document.Pages.Clear();
                            // A registered copy, or any single-page image, gets either the page
                            // list from 4.deb or, when the file or the entry is missing, every
                            // page, since 1 to -1 runs from the first page to the last.
                            // Unregistered multi-page input is limited to pages 1 and 2.
                            if (Secure.Instance.IsRegistered == ApplicationStat.Registered || img.PageCount == 1)
                            {
                                // 4.deb holds a line containing the file name, followed by one
                                // page number per line, ended by an empty line or end of file. The
                                // first occurrence of FileName is used, even inside a longer name.
                                // IndexOf gives a character index, so the reader skips that many
                                // characters to reach it. A non-numeric page line throws and ends
                                // the whole batch.
                                if (System.IO.File.Exists(tempDir + @"\4.deb"))
                                {
                                    // For example, if 4.deb holds "a.pdf", "3", "5" and then an
                                    // empty line, and FileName is "a.pdf", index is 0. Nothing is
                                    // skipped, the name line is consumed, and pages 3 and 5 are
                                    // each added as a one-page range.
                                    using (StreamReader reader = new StreamReader(tempDir + @"\4.deb"))
                                    {
                                        int index = System.IO.File.ReadAllText(tempDir + @"\4.deb").IndexOf(pdfFile.FileName);
                                        if (-1 != index)
                                        {
                                            reader.ReadBlock(new char[index], 0, index);
                                            string filename = reader.ReadLine();
                                            string pages = reader.ReadLine();
                                            while (!string.IsNullOrEmpty(pages))
                                            {
                                                document.Pages.AddPages(img, int.Parse(pages), int.Parse(pages), null);
                                                pages = reader.ReadLine();
                                            }
                                        }
                                        else
                                        {
                                            document.Pages.AddPages(img, 1, -1, null);
                                        }
                                    }
                                }
                                else
                                {
                                    document.Pages.AddPages(img, 1, -1, null);

                                }
                            }
                            else
                            {
                                document.Pages.AddPages(img, 1, 2, null);
                            }

                            // Each page is zoned first, and Recognize then works on the zones
                            // AutoZone found.
                            for (int i = 0; i < document.Pages.Count; i++)
                            {
                                // Now we try to AutoZone the page to get better results
                                document.Pages[i].AutoZone(null);

                                document.Pages[i].Recognize(null);
                            }

                            // The output name is the working file's base name plus the extension
                            // that matches documentFormat, with .doc again as the default.
                            string outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".doc";
                            if (1 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".docx";
                            if (4 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".rtf";
                            if (5 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".xls";
                            if (6 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".txt";
                            if (7 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".xps";
                            if (8 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".pdf";
                            if (9 == pdfFile.OutType)
                                outFileName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".html";

                            // Save to a temp file and convert to requested document format
                            string tempFile = System.IO.Path.GetTempFileName();
                            // Saves in the engine's own format, DocumentFormat.User, to a temp
                            // file. The writer then converts that file into the chosen format
                            // inside tempDir, and the temp file is deleted right after.
                            document.Save(tempFile, DocumentFormat.User, null);

                            document.DocumentWriterInstance.Convert(tempFile, tempDir + @"\" + outFileName, documentFormat);

                            // Delete temp file used
                            System.IO.File.Delete(tempFile);

                            // Copies the result to outFolder, overwriting any file of the same
                            // name, and records that path on the PdfFile.
                            System.IO.File.Copy(tempDir + @"\" + outFileName, outFolder + @"\" + outFileName, true);
                            pdfFile.OutputFileName = outFolder + "\\" + outFileName;
                            pdfFile.IsFileConverted = true;

                            engine.Shutdown();
                            engine.Dispose();

                            endProgressCallback(pdfFile);
                        }

                    }
                }
                // Second pass, run after every OCR file is finished. Files whose OutType lies
                // outside the OCR set, such as 2 and 3, go to ConvertPdf. Because the first pass
                // has already applied the override to every file, IsFirstTimeAllOutType is false
                // for any file it touched.
                foreach (var pdfFile in pdfFiles)
                {
                    if (-1 != pdfFile.AllOutType)
                    {
                        if (pdfFile.IsFirstTimeAllOutType)
                        {
                            pdfFile.OutType = pdfFile.AllOutType;
                        }
                    }
                    if (pdfFile.OutType != 0 && pdfFile.OutType != 1 && pdfFile.OutType != 9 && pdfFile.OutType != 4 && pdfFile.OutType != 5 &&
                        pdfFile.OutType != 6 && pdfFile.OutType != 7 && pdfFile.OutType != 8)
                    {
                        if (pdfFile.IsSelected)
                        {
                            startProgressCallback(pdfFile);
                            ConvertPdf(pdfFile, pdfFile.ActualFilePath, outFolder, tempDir, ocrTempDir);
                            endProgressCallback(pdfFile);
                        }
                    }
                }
            }
            finally
            {
                // Each delete has its own try, so a failure on the OCR folder still lets tempDir
                // be removed. Delete errors are discarded.
                try
                {
                    System.IO.Directory.Delete(ocrTempDir, true);
                }
                catch (Exception) {
                }
                try
                {
                    System.IO.Directory.Delete(tempDir, true);
                }
                catch (Exception) {
                }
            }

            System.Threading.Thread.Sleep(500);
        }

        /// <summary>
        /// Walks source depth-first, creating each subfolder under target before copying into it.
        /// CopyTo is called without overwrite, so a file already present in target makes it throw.
        /// </summary>
        private static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(System.IO.Path.Combine(target.FullName, file.Name));
        }

        /// <summary>
        /// Converts one file to Word through PdfFocus. OutType 2 renders flowing text with pictures
        /// and OutType 3 renders transparent text over graphics, and both write a .doc to outPath
        /// from pages 1 to 2. OutputFileName and IsFileConverted are set only when the opened PDF
        /// reports at least one page.
        /// </summary>
        private static void ConvertPdf(PdfFile pdfFile, string imagePath, string outPath, string tempPath, string ocrTempPath)
        {
            string filePath = pdfFile.ActualFilePath;

            // An empty watermark text makes AddWaterMark stamp its image instead of text, and it
            // returns the stamped copy's path inside tempPath.
            if (Secure.Instance.IsRegistered != ApplicationStat.Registered && System.IO.Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf"))
            {
                // Add watermark
                filePath = AddWaterMark(filePath, tempPath, "");
            }

            SautinSoft.PdfFocus f = new SautinSoft.PdfFocus();
            f.Serial = "YOUR-PDFFOCUS-SERIAL";
            f.OpenPdf(filePath);
            string filename = string.Empty;
            bool needToSearch = false;
            int searchIndex = 0;

            // Takes only the first page number listed under this file's entry in 4.deb, which uses
            // the same layout the OCR path reads. A missing or non-numeric page line makes
            // int.Parse throw.
            if (System.IO.File.Exists(tempPath + @"\4.deb"))
            {
                using (StreamReader reader = new StreamReader(tempPath + @"\4.deb"))
                {
                    int index = System.IO.File.ReadAllText(tempPath + @"\4.deb").IndexOf(pdfFile.FileName);
                    if (-1 != index)
                    {
                        reader.ReadBlock(new char[index], 0, index);
                        string filename1 = reader.ReadLine();
                        string pages = reader.ReadLine();
                        needToSearch = true;
                        searchIndex = int.Parse(pages);
                    }
                }
            }

            if (f.PageCount > 0)
            {
                if (pdfFile.OutType == 2) // Word
                {
                    filename = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".doc";
                    if (Secure.Instance.IsRegistered == ApplicationStat.Registered)
                    {
                        f.WordOptions.RenderMode = SautinSoft.PdfFocus.CWordOptions.eRenderMode.FlowingTextWithPictures;
                        f.ToWord(System.IO.Path.Combine(outPath, filename), 1, 2);
                    }
                    else
                    {
                        f.WordOptions.RenderMode = SautinSoft.PdfFocus.CWordOptions.eRenderMode.FlowingTextWithPictures;
                        f.ToWord(System.IO.Path.Combine(outPath, filename), 1, 2);
                    }
                }
                if (pdfFile.OutType == 3) // Word over graphics
                {
                    filename = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".doc";
                    if (Secure.Instance.IsRegistered == ApplicationStat.Registered)
                    {
                        f.WordOptions.RenderMode = SautinSoft.PdfFocus.CWordOptions.eRenderMode.TransparentTextOverGraphics;
                        f.ToWord(System.IO.Path.Combine(outPath, filename), 1, 2);
                    }
                    else
                    {
                        f.WordOptions.RenderMode = SautinSoft.PdfFocus.CWordOptions.eRenderMode.TransparentTextOverGraphics;
                        f.ToWord(System.IO.Path.Combine(outPath, filename), 1, 2);
                    }
                }

                pdfFile.OutputFileName = outPath + "\\" + filename;
                pdfFile.IsFileConverted = true;
                System.Threading.Thread.Sleep(1000);
            }
            // ClosePdf runs whether or not any pages were found.
            f.ClosePdf();
        }

        /// <summary>
        /// Writes a stamped copy of filePath into tempPath under the same file name and returns
        /// that path. Every page gets an overlay drawn at 0.4 fill opacity. With an empty text, the
        /// watermark resource image is scaled to fit the page and placed at its lower-left corner.
        /// Otherwise the text is drawn in 12 pt Helvetica-Bold at y = 20. Any exception is
        /// swallowed, and the path is returned anyway.
        /// </summary>
        private static string AddWaterMark(string filePath, string tempPath, string textwatermark)
        {
            string pdfFileName = System.IO.Path.Combine(tempPath, System.IO.Path.GetFileName(filePath));
            try
            {
                PdfReader pdfReader = new PdfReader(filePath);
                System.IO.Stream file = new FileStream(pdfFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.None);
                // The final true argument puts the stamper in append mode, so changes are written
                // as an incremental update after the original content.
                PdfStamper pdfStamper = new PdfStamper(pdfReader, file, '1', true);
                for (var pageno = 1; pageno <= pdfReader.NumberOfPages; pageno++)
                {
                    pdfStamper.FormFlattening = false;
                    iTextSharp.text.Rectangle pageRectangle = pdfReader.GetPageSizeWithRotation(pageno);
                    PdfContentByte pdfData = pdfStamper.GetOverContent(pageno);

                    pdfData.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false), 10);
                    PdfGState graphicsState = new PdfGState();
                    graphicsState.FillOpacity = 0.4f;
                    pdfData.SetGState(graphicsState);
                    pdfData.BeginText();

                    // Calculating the Height & Width
                    float nWidth = pageRectangle.Width;
                    float nHeight = pageRectangle.Height;
                    if (string.IsNullOrEmpty(textwatermark))
                    {
                        iTextSharp.text.Image imgInstance = iTextSharp.text.Image.GetInstance(
                            global::CydeVel.Library.Properties.Resources.watermark);
                        imgInstance.ScaleToFit(nWidth, nHeight);
                        imgInstance.SetAbsolutePosition(0.0f, 0.0f);
                        pdfData.AddImage(imgInstance);
                    }
                    else
                    {
                        BaseFont font = BaseFont.CreateFont("Helvetica-Bold", "Cp1252", false);
                        pdfData.SetFontAndSize(font, 12);
                        // For example, on a 612-wide page the 23-character demo text gives 23 / 2
                        // = 11 in integer division, so xpos = 306 - 11 = 295. The text starts at
                        // that point because it is drawn left-aligned.
                        float xpos = (pageRectangle.Width / 2) - (textwatermark.Length / 2);
                        int ypos = 20;
                        pdfData.ShowTextAligned(Element.ALIGN_LEFT, textwatermark, xpos, ypos, 0);
                    }

                    pdfData.EndText();
                }
                pdfStamper.Close();
                file.Close();
                file.Dispose();
            }
            catch (Exception)
            {
            }
            return pdfFileName;
        }
    }
}
