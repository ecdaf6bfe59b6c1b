/*
 * Converts a list of input files into output documents in two passes. The first pass handles files
 * whose output type is 0 to 7: it copies helper files into temporary folders, loads each selected
 * file as a raster image and runs the enabled cleanup filters in a fixed order. It then OCRs the
 * chosen pages with an OCR engine, writes the result in the requested format and copies it to the
 * output folder. The second pass sends selected files of any other output type to ConvertPdf.
 * AddWaterMark stamps PDFs for both passes, and an optional list file named 4.deb in the temp
 * folder limits which pages are used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using iTextSharp.text;
using iTextSharp.text.pdf;
using QuameLix.Library.Properties;
using Leadtools;
using Leadtools.Codecs;
using Leadtools.Forms.DocumentWriters;
using Leadtools.Forms.Ocr;
using Leadtools.ImageProcessing;
using Leadtools.ImageProcessing.Core;
using PdfToWordConverter.Library;
using SautinSoft;
using DocumentFormat = Leadtools.Forms.DocumentWriters.DocumentFormat;

namespace QuameLix.Library
{
    /// <summary>
    /// Static entry point. Callers use ProcessImages; the other helpers are private or native
    /// imports.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// Imports from the native pdf.dll with ANSI string marshaling and the StdCall convention.
        /// ExactSpelling means the runtime looks up only this exact entry-point name, with no A/W
        /// suffix. SetLastError lets a caller read Marshal.GetLastWin32Error right after the call.
        /// </summary>
        [DllImport("pdf.dll", EntryPoint = "PDF2TXT", SetLastError = true, CharSet = CharSet.Ansi, 
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int PDF2TXT(string pdfFileName, string txtFileName);
        /// <summary>
        /// Variant of PDF2TXT that also takes a first and last page number and the owner and user
        /// passwords, passed as ANSI strings.
        /// </summary>
        [DllImport("pdf.dll", EntryPoint = "PDF2TXTEx", SetLastError = true, CharSet = CharSet.Ansi,
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int PDF2TXTEx(string lpPDFName, string lpTXTName,
                                           int iFirstPage, int iLastPage,
                                           string ownerPWD, string userPWD);

        /// <summary>
        /// Native setter taking an ANSI string. It returns nothing, so a failure can only show
        /// through the last Win32 error.
        /// </summary>
        [DllImport("pdf.dll", EntryPoint = "SetPageSeparator", SetLastError = true, CharSet = CharSet.Ansi,
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetPageSeparator(string pageSeparator);
        [DllImport("pdf.dll", EntryPoint = "PDF2TXTSetLicenseCode", SetLastError = true, CharSet = CharSet.Ansi,
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void PDF2TXTSetLicenseCode(string strLicenseKey);

        [DllImport("pdf.dll", EntryPoint = "SetGetDocumentSummary", SetLastError = true, CharSet = CharSet.Ansi,
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern void SetGetDocumentSummary(bool isGetSummary);

        /// <summary>
        /// Native setter that takes and returns an int. The meaning of either value is not defined
        /// in this code.
        /// </summary>
        [DllImport("pdf.dll", EntryPoint = "SetTXTFormat", SetLastError = true, CharSet = CharSet.Ansi,
            ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int SetTXTFormat(int formatTXTFile);

        /// <summary>
        /// Runs both conversion passes over pdfFiles and calls startProgressCallback and
        /// endProgressCallback around each selected file. The askUsingOcr callback is accepted but
        /// not invoked here. If any step throws, the finally block still tries to delete both temp
        /// folders, and the exception then leaves this method.
        /// </summary>
        public static void ProcessImages(
            List<QuameLix.PdfFile> pdfFiles,
            string outFolder,
            Action<QuameLix.PdfFile> startProgressCallback,
            Action<QuameLix.PdfFile> endProgressCallback,
            Action<QuameLix.PdfFile> askUsingOcr)
        {
            // The converter folder and its temp folder come from ConverterWrapper. The OCR folder
            // is a fresh one built below, so runs do not share OCR files.
            var converterFolder = QuameLix.ConverterWrapper.GetExecutablePath();
            var inTempPath = QuameLix.ConverterWrapper.GetTempPath();
            var ocrConverterFolder = QuameLix.OcrConverter.GetExecutablePath();
            // GetRandomFileName gives a name such as "abc12def.xyz". Dropping the extension leaves
            // "abc12def", which becomes a new folder under the system temp path.
            var ocrTempPath = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            try
            {
                Directory.CreateDirectory(inTempPath);
                // Creating this nested path also creates inTempPath\encoding, which must exist
                // before the recursive copy below writes into it.
                Directory.CreateDirectory(inTempPath + @"\encoding\windows\windeb\yol\foma\kymat\zo3\winodows");
                Directory.CreateDirectory(ocrTempPath);
                // The tessdata target must exist before the recursive copy into it, because
                // CopyFilesRecursively only creates subfolders below the target.
                Directory.CreateDirectory(ocrTempPath + @"\tessdata");

                // Helper files are unpacked into the temp folder only when no convert.exe sits in
                // the converter folder. Each .deb is copied under its runtime name, and an
                // existing file is overwritten.
                if (!File.Exists(converterFolder + @"\convert.exe"))
                {
                    File.Copy(converterFolder + @"\convert.deb", inTempPath + @"\convert.exe", true);
                    File.Copy(converterFolder + @"\convert1.deb", inTempPath + @"\config.ini", true);
                    File.Copy(converterFolder + @"\converter.deb", inTempPath + @"\pvsdk.ini", true);
                    File.Copy(converterFolder + @"\1.deb", inTempPath + @"\cimage.dll", true);
                    File.Copy(converterFolder + @"\2.deb", inTempPath + @"\msvcp6011.dll", true);
                    File.Copy(converterFolder + @"\3.deb", inTempPath + @"\pdf2doc.dll", true);
                    // 4lead.deb lands in inTempPath, where it is read later as the LEADTOOLS
                    // license file for every OCR conversion.
                    File.Copy(converterFolder + @"\windows\windeb\yol\foma\kymat\zo3\winodows\4lead.deb", inTempPath + @"\4lead.deb", true);
                    CopyFilesRecursively(new DirectoryInfo(converterFolder + @"\encoding"), new DirectoryInfo(inTempPath + @"\encoding"));
                }

                // Same unpacking step for the OCR converter: its executable and the whole tessdata
                // tree go into the random OCR temp folder.
                if (!File.Exists(ocrConverterFolder + "convert.exe"))
                {
                    File.Copy(ocrConverterFolder + @"\convert.deb", ocrTempPath + @"\convert.exe", true);
                    CopyFilesRecursively(new DirectoryInfo(ocrConverterFolder + @"\tessdata"), new DirectoryInfo(ocrTempPath + @"\tessdata"));
                }

                // First pass. It only handles files whose effective output type is one of the
                // eight values listed below.
                foreach (var pdfFile in pdfFiles)
                {
                    // A batch-wide type (AllOutType not -1) replaces the per-file type while
                    // IsFirstTimeAllOutType is set. The same override is repeated in the second
                    // pass, so both passes see the same type.
                    if (-1 != pdfFile.AllOutType && pdfFile.IsFirstTimeAllOutType)
                    {
                        pdfFile.OutType = pdfFile.AllOutType;
                    }
//Word = 0, Word2007 = 1, Rtf = 2, Excel = 3, PlainText = 4, Xps = 5, Pdf = 6, Html = 7
                    if (0 == pdfFile.OutType || 
                        1 == pdfFile.OutType || 
                        2 == pdfFile.OutType || 
                        4 == pdfFile.OutType ||
                        5 == pdfFile.OutType ||
                        6 == pdfFile.OutType ||
                        7 == pdfFile.OutType ||
                        3 == pdfFile.OutType)
                    {
                        // Unselected files are skipped without any progress callback.
                        if (pdfFile.IsSelected)
                        {
                            startProgressCallback(pdfFile);

                            // Doc is the default, so type 0 needs no line of its own. Each later
                            // if replaces it for the matching type.
                            DocumentFormat outType = DocumentFormat.Doc;
                            if (1 == pdfFile.OutType) outType = DocumentFormat.Docx;
                            if (2 == pdfFile.OutType) outType = DocumentFormat.Rtf;
                            if (3 == pdfFile.OutType) outType = DocumentFormat.Xls;
                            if (4 == pdfFile.OutType) outType = DocumentFormat.Text;
                            if (5 == pdfFile.OutType) outType = DocumentFormat.Xps;
                            if (6 == pdfFile.OutType) outType = DocumentFormat.Pdf;
                            if (7 == pdfFile.OutType) outType = DocumentFormat.Html;

                            string filePath;
                            // When IsRegistered is nonzero and the file ends in ".pdf" (an exact,
                            // case-sensitive match), the working copy is the watermarked PDF that
                            // AddWaterMark writes into inTempPath. Otherwise the file is copied
                            // there under its own FileName, overwriting any older copy.
                            if (0 != Secure.Instance.IsRegistered && Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf"))
                                filePath = AddWaterMark(pdfFile.ActualFilePath, inTempPath, @"Demo version: IxdeRaOCR");
                            else
                            {
                                File.Copy(pdfFile.ActualFilePath, inTempPath + @"\" + pdfFile.FileName, true);
                                filePath = inTempPath + @"\" + pdfFile.FileName;
                            }

                            var licenseFile = inTempPath + @"\4lead.deb";

                            var licenseKey = @"YOUR_LEADTOOLS_LICENSE_KEY";
                            // The license is reset and then set again for every file, from the
                            // 4lead.deb copied into inTempPath.
                            RasterSupport.ResetLicense();
                            RasterSupport.SetLicense(licenseFile, licenseKey);

                            // The codec also starts the OCR engine further down, so the engine is
                            // shut down before this using block disposes the codec.
                            using (var codec = new RasterCodecs())
                            {
                                // The image is loaded from the temp copy, never from the user's
                                // original. All filters below change only this in-memory image.
                                var image = codec.Load(filePath);
                                //  Check if deskew is enabled and apply DeskewCommand
                                if (AppCache.Setting.IsDeskew)
                                {
                                    var deskewCommand = new DeskewCommand { Flags = DeskewCommandFlags.DoNotFillExposedArea };
                                    deskewCommand.Run(image);
                                }
                                //  Check if AutoBinarize is enabled and apply AutoBinarizeCommand
                                if (AppCache.Setting.IsAutoBinarize)
                                {
                                    var autoBinarizeCommand = new AutoBinarizeCommand();
                                    autoBinarizeCommand.Run(image);
                                }
                                //  Check if despeckle is enabled and apply DespeckleCommand
                                if (AppCache.Setting.IsDespeckle)
                                {
                                    var despeckleCommand = new DespeckleCommand();
                                    despeckleCommand.Run(image);
                                }
                                //  Check if ColorResolution is enabled and apply ColorResolutionCommand
                                if (AppCache.Setting.IsOneBitPerPixel)
                                {
                                    // Reduces the image to 1 bit per pixel with a fixed palette
                                    // and no dithering. Filters that run after this one work on a
                                    // black-and-white image.
                                    var colorResolutionCommand = new ColorResolutionCommand
                                    {
                                        Mode = ColorResolutionCommandMode.None,
                                        BitsPerPixel = 1,
                                        DitheringMethod = RasterDitheringMethod.None,
                                        PaletteFlags = ColorResolutionCommandPaletteFlags.Fixed,
                                        Colors = 0
                                    };
                                    colorResolutionCommand.Run(image);
                                }
                                //  Check if DotsRemove is enabled and apply DotsRemoveCommand
                                if (AppCache.Setting.IsDotRemove)
                                {
                                    var dotRemoveCommand = new DotRemoveCommand();
                                    dotRemoveCommand.Run(image);
                                }
                                //  Check if LineRemove is enabled and apply LineRemoveCommand
                                if (AppCache.Setting.IsLineRemove)
                                {
                                    // Removes horizontal lines only. Only lines at least 200 long
                                    // and at most 5 wide qualify, and a gap of 2 may be bridged
                                    // within a line.
                                    var lineRemoveCommand = new LineRemoveCommand
                                    {
                                        Type = LineRemoveCommandType.Horizontal,
                                        Flags = LineRemoveCommandFlags.UseGap,
                                        GapLength = 2,
                                        MaximumLineWidth = 5,
                                        MinimumLineLength = 200,
                                        MaximumWallPercent = 10,
                                        Wall = 7,
                                    };
                                    lineRemoveCommand.Run(image);
                                }
                                //  Check if Smooth is enabled and apply SmoothCommand
                                if (AppCache.Setting.IsSmooth)
                                {
                                    var smoothCommand = new SmoothCommand
                                    {
                                        Flags = SmoothCommandFlags.FavorLong,
                                        Length = 2
                                    };
                                    smoothCommand.Run(image);
                                }

                                //  Check if RakeRemove is enabled and apply RakeRemoveCommand
                                if (AppCache.Setting.IsRakeRemove)
                                {
                                    // Fixed rake-removal thresholds. AutoFilter is off, so only
                                    // these numbers decide what is removed.
                                    var rakeRemoveCommand = new RakeRemoveCommand
                                    {
                                        MinLength = 50,
                                        MinWallHeight = 10,
                                        MaxWidth = 3,
                                        MaxWallPercent = 25,
                                        MaxSideteethLength = 60,
                                        MaxMidteethLength = 50,
                                        Gaps = 1,
                                        Variance = 1,
                                        TeethSpacing = 5,
                                        AutoFilter = false
                                    };
                                    rakeRemoveCommand.Run(image);
                                }

                                if (AppCache.Setting.IsBorderRemove)
                                {
                                    // Checks all four edges for borders, using variance with
                                    // Percent 20 and Variance 3.
                                    var borderRemove = new BorderRemoveCommand
                                    {
                                        Border = BorderRemoveBorderFlags.Top | BorderRemoveBorderFlags.Bottom | BorderRemoveBorderFlags.Left | BorderRemoveBorderFlags.Right,
                                        Flags = BorderRemoveCommandFlags.UseVariance,
                                        Percent = 20,
                                        Variance = 3,
                                        WhiteNoiseLength = 9,
                                    };
                                    borderRemove.Run(image);
                                }

                                // The engine type is fixed to Arabic for every file and output
                                // format.
                                IOcrEngine engine = OcrEngineManager.CreateEngine(Leadtools.Forms.Ocr.OcrEngineType.Arabic, false);
                                // The engine runtime files are read from a folder under the
                                // application base directory, not from the temp folders.
                                engine.Startup(codec, null, null, AppDomain.CurrentDomain.BaseDirectory + @"\windows\windeb\truc\collag\basfiles\olac");
                                IOcrDocument document = engine.DocumentManager.CreateDocument();
                                // Doc, Docx and Rtf get framed layout. For the other five formats
                                // the options are fetched and left unchanged.
                                if (0 == pdfFile.OutType)
                                {
                                    var options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Doc) as DocDocumentOptions;
                                    options.Framed = true;
                                }
                                else if (1 == pdfFile.OutType)
                                {
                                    var options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Docx) as DocxDocumentOptions;
                                    options.Framed = true;
                                } 
                                else if (2 == pdfFile.OutType)
                                {
                                    var options = engine.DocumentWriterInstance.GetOptions(DocumentFormat.Rtf) as RtfDocumentOptions;
                                    options.Framed = true;
                                }
                                else if (3 == pdfFile.OutType)
                                {
                                    engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xls);
                                }
                                else if (4 == pdfFile.OutType)
                                {
                                    engine.DocumentWriterInstance.GetOptions(DocumentFormat.Text);
                                }
                                else if (5 == pdfFile.OutType)
                                {
                                    engine.DocumentWriterInstance.GetOptions(DocumentFormat.Xps);
                                }
                                else if (6 == pdfFile.OutType)
                                {
                                    engine.DocumentWriterInstance.GetOptions(DocumentFormat.Pdf);
                                }
                                else if (7 == pdfFile.OutType)
                                {
                                    engine.DocumentWriterInstance.GetOptions(DocumentFormat.Html);
                                }
                                //  Delete previous pages
                                document.Pages.Clear();
                                //  Add all pages to document
//Word = 0, Word2007 = 1, Rtf = 2, Excel = 3, PlainText = 4, Xps = 5, Pdf = 6, Html = 7
                                if (0 == Secure.Instance.IsRegistered || 1 == image.PageCount)
                                {
                                    if (File.Exists(inTempPath + @"\4.deb"))
                                    {
                                        using (var reader = new StreamReader(inTempPath + @"\4.deb"))
                                        {
                                            // IndexOf finds the first character position where the
                                            // file name appears anywhere in the list text, also
                                            // inside a longer name.
                                            var index = File.ReadAllText(inTempPath + @"\4.deb").IndexOf(pdfFile.FileName);
                                            if (-1 != index)
                                            {
                                                // Skipping index characters puts the reader at the
                                                // file name. The first ReadLine uses up the rest of
                                                // that line, and each later line up to an empty line
                                                // or end of file is one page number. For example,
                                                // "scan.tif", "3", "5", "" adds pages 3 and 5.
                                                reader.ReadBlock(new char[index], 0, index);
                                                var line = reader.ReadLine();
                                                line = reader.ReadLine();
                                                while (!string.IsNullOrEmpty(line))
                                                {
                                                    // Each listed page is added on its own, as a
                                                    // one-page range. A line that is not a number makes
                                                    // int.Parse throw, which stops the whole run.
                                                    document.Pages.AddPages(image, int.Parse(line), int.Parse(line), null);
                                                    line = reader.ReadLine();
                                                }
                                            }
                                            else
                                                document.Pages.AddPages(image, 1, -1, null);
                                        }
                                    }
                                    else
                                        document.Pages.AddPages(image, 1, -1, null);
                                }
                                else
                                    document.Pages.AddPages(image, 1, 2, null);

                                //  Do Auto zoning and recognize all pages
                                for (var i = 0; i < document.Pages.Count; i++)
                                {
                                    document.Pages[i].AutoZone(null);
                                    document.Pages[i].Recognize(null);
                                }

                                //  Save document
                                var fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".doc";
                                if (1 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".docx";
                                if (2 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".rtf";
                                if (3 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".xls";
                                if (4 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".txt";
                                if (5 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".xps";
                                if (6 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".pdf";
                                if (7 == pdfFile.OutType) fileOut = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".html";

                                string tempFile = Path.GetTempFileName();

                                // The recognized document is first saved in the engine's User
                                // format to a scratch file. The document writer then turns that
                                // file into the real target format inside inTempPath.
                                document.Save(tempFile,
                                    DocumentFormat.User,
                                    null);

                                document.DocumentWriterInstance.Convert(tempFile, 
                                    inTempPath + @"\" + fileOut, 
                                    outType);
                                File.Delete(tempFile);
                                // The result is copied to outFolder, overwriting a file with the
                                // same name, and the copy's path is recorded on pdfFile.
                                File.Copy(inTempPath + @"\" + fileOut, outFolder + @"\" + fileOut, true);

                                pdfFile.OutputFileName = outFolder + @"\" + fileOut;
                                pdfFile.IsFileConverted = true;

                                // Engine and image are released inside the using block, before the
                                // codec they depend on is disposed.
                                engine.Shutdown();
                                engine.Dispose();

                                image.Release();
                                image.Dispose();
                            }
                            // The temp path is reset after each file. inTempPath is still the
                            // value read at the start of this method, so later files keep using
                            // that folder.
                            QuameLix.ConverterWrapper.ResetTempPath();
                            endProgressCallback(pdfFile);
                        }
                    }
                }

                // Second pass, over the same list. It takes only selected files whose type is
                // outside 0 to 7, so no file goes through both passes.
                foreach (var pdfFile in pdfFiles)
                {
                    if (-1 != pdfFile.AllOutType && pdfFile.IsFirstTimeAllOutType)
                    {
                        pdfFile.OutType = pdfFile.AllOutType;
                    }

                    if (0 != pdfFile.OutType && 1 != pdfFile.OutType && 2 != pdfFile.OutType && 3 != pdfFile.OutType && 4 != pdfFile.OutType && 5 != pdfFile.OutType && 6 != pdfFile.OutType && 7 != pdfFile.OutType) 
                    {
                        if (pdfFile.IsSelected)
                        {
                            startProgressCallback(pdfFile);
                            // ConvertPdf works on the original path and reuses the temp folders
                            // prepared above.
                            ConvertPdf(pdfFile, pdfFile.ActualFilePath, outFolder, inTempPath, ocrTempPath);
                            endProgressCallback(pdfFile);
                        }
                    }
                }
            }
            finally
            {
                // Each folder is deleted in its own try, so a locked file in one folder does not
                // stop the other from being deleted. Errors are ignored.
                try
                {
                    Directory.Delete(ocrTempPath, true);
                }
                catch (Exception)
                {
                }
                try
                {
                    Directory.Delete(inTempPath, true);
                }
                catch (Exception)
                {
                }
            }
            // The method waits half a second after cleanup before it returns to the caller.
            Thread.Sleep(500);
        }

        /// <summary>
        /// Copies a folder tree depth-first into target. CreateSubdirectory makes each subfolder,
        /// and it does not fail if the folder exists. CopyTo does not overwrite, so an existing
        /// file with the same name throws.
        /// </summary>
        private static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name));
            foreach (FileInfo file in source.GetFiles())
                file.CopyTo(Path.Combine(target.FullName, file.Name));
        }

        /// <summary>
        /// Stamps a ".pdf" input with the image watermark when IsRegistered is nonzero, then opens
        /// the result with PdfFocus. It looks up this file in the 4.deb list the same way the OCR
        /// pass does, and closes the PDF again.
        /// </summary>
        private static void ConvertPdf(QuameLix.PdfFile pdfFile, string imagePath, string outPath, string tempPath, string ocrTempPath)
        {
            var filePath = pdfFile.ActualFilePath;
            // Passing an empty text makes AddWaterMark use the embedded PNG instead of a text
            // line.
            if (0 != Secure.Instance.IsRegistered && Path.GetExtension(pdfFile.ActualFilePath).Equals(".pdf"))
                filePath = AddWaterMark(filePath, tempPath, "");

            var converter = new PdfFocus();
            converter.Serial = "YOUR_PDFFOCUS_SERIAL";
            converter.OpenPdf(filePath);
            var shouldCopyPartOfFile = false;
            var shouldStartPage = 0;

            if (File.Exists(tempPath + @"\4.deb"))
            {
                using (var reader = new StreamReader(tempPath + @"\4.deb"))
                {
                    var index = File.ReadAllText(tempPath + @"\4.deb").IndexOf(pdfFile.FileName);
                    if (-1 != index)
                    {
                        // The reader is placed at the file name and the rest of that line is
                        // skipped. The next line is parsed as the start page. If the name is on
                        // the last line, that ReadLine returns null and int.Parse throws.
                        reader.ReadBlock(new char[index], 0, index);
                        var line = reader.ReadLine();
                        line = reader.ReadLine();
                        shouldCopyPartOfFile = true;
                        shouldStartPage = int.Parse(line);
                    }
                }
            }
            converter.ClosePdf();
        }

        /// <summary>
        /// Writes a copy of filePath into tempPath under the same file name, with a mark on every
        /// page, and returns that path. Any exception is swallowed, so the path is returned even if
        /// writing failed partway or never started.
        /// </summary>
        private static string AddWaterMark(string filePath, string tempPath, string textwatermark)
        {
            var tempWatermarkFile = Path.Combine(tempPath, Path.GetFileName(filePath));
            try
            {
                PdfReader reader = new PdfReader(filePath);

                // OpenOrCreate reuses an existing file at that path instead of creating a new one.
                System.IO.Stream outputStream = new System.IO.FileStream(tempWatermarkFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.None);
                // The stamper uses PDF version character '1' and append mode, so the marks are
                // added as an incremental update after the original bytes.
                PdfStamper stamper = new PdfStamper(reader, outputStream, '1', true);

                // iText numbers pages from 1, so the loop runs from 1 to NumberOfPages inclusive.
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    stamper.FormFlattening = false;
                    iTextSharp.text.Rectangle pageSize = reader.GetPageSizeWithRotation(i);
                    // Over-content is drawn on top of the existing page content. The 0.4 fill
                    // opacity set below keeps the text underneath partly visible.
                    PdfContentByte byteContent = stamper.GetOverContent(i);
                    byteContent.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false), 10);
                    PdfGState gState = new PdfGState();
                    gState.FillOpacity = 0.4f;
                    byteContent.SetGState(gState);
                    byteContent.BeginText();
                    // The rotation-aware page size is used, so rotated pages are measured the way
                    // they appear.
                    float width = pageSize.Width;
                    float height = pageSize.Height;
                    if (string.IsNullOrEmpty(textwatermark)) {
                        // The embedded PNG resource is scaled to fit within the page, keeping its
                        // aspect ratio, and placed at the bottom-left corner.
                        iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(Resources.watermark, System.Drawing.Imaging.ImageFormat.Png);
                        image.ScaleToFit(width, height);
                        image.SetAbsolutePosition(0, 0);
                        byteContent.AddImage(image);
                    } else {
                        iTextSharp.text.pdf.BaseFont baseFont = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, false);
                        byteContent.SetFontAndSize(baseFont, 12);
                        // textwatermark.Length / 2 is integer division, measured in characters,
                        // not points. On a 612-wide page with a 23-character text, xpos is 306 -
                        // 11 = 295, so the text starts near the middle instead of being centred.
                        float xpos = pageSize.Width / 2 - textwatermark.Length / 2;
                        // The text sits on a fixed baseline 20 points above the bottom edge.
                        int ypos = 20;
                        //Add text 
                        byteContent.ShowTextAligned(Element.ALIGN_LEFT, textwatermark, xpos, ypos, 0);
                    }
                    byteContent.EndText();
                }
                // Closing the stamper writes the updated PDF. The stream is then closed and
                // disposed explicitly.
                stamper.Close();
                outputStream.Close();
                outputStream.Dispose();
            }
            catch (Exception)
            {
            }
            // Returns the temp path even if the try block failed and the file is missing or
            // incomplete.
            return tempWatermarkFile;
        }
    }
}
