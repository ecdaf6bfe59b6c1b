// Part of the stand-ins for the LEADTOOLS and PDF Focus SDKs, which are commercial and not had
// here: the work they share, handed to Debian's tesseract-ocr and poppler-utils, to iTextSharp, and
// to the Open XML SDK and NPOI for Docx and Xls.
extern alias OpenXml;
using System;
using System.Diagnostics;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.html;
using iTextSharp.text.pdf;
using iTextSharp.text.rtf;
using Leadtools.Forms.DocumentWriters;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using OpenXml::DocumentFormat.OpenXml.Packaging;
using Word = OpenXml::DocumentFormat.OpenXml.Wordprocessing;

namespace Stubs
{
    internal static class Tools
    {
        /// <summary>
        /// The callers build Windows paths; the file calls map them under MONO_IOMAP, but a
        /// program started from here needs them as this system writes them.
        /// </summary>
        public static string NativePath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Runs a program and returns what it wrote, or throws with its error when it fails.
        /// </summary>
        public static string Run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.StandardOutputEncoding = System.Text.Encoding.UTF8;
            using (Process process = Process.Start(info))
            {
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " failed: " + error.Result);
                return output;
            }
        }

        /// <summary>
        /// Writes text, its pages split by form feeds, as a document of the given format.
        /// </summary>
        public static void WriteText(string text, string fileName, DocumentFormat format)
        {
            if (format == DocumentFormat.Text || format == DocumentFormat.Xps)
            {
                File.WriteAllText(fileName, text.Replace('\f', '\n'));
                return;
            }
            if (format == DocumentFormat.Docx)
            {
                WriteDocx(text, fileName);
                return;
            }
            if (format == DocumentFormat.Xls)
            {
                WriteXls(text, fileName);
                return;
            }
            Document document = new Document();
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                if (format == DocumentFormat.Pdf)
                    PdfWriter.GetInstance(document, stream);
                else if (format == DocumentFormat.Html)
                    HtmlWriter.GetInstance(document, stream);
                else
                    RtfWriter2.GetInstance(document, stream);
                document.Open();
                foreach (string page in text.TrimEnd('\f').Split('\f'))
                {
                    document.NewPage();
                    foreach (string line in page.Split('\n'))
                        document.Add(new Paragraph(line));
                }
                document.Close();
            }
        }

        /// <summary>
        /// A Word document with one paragraph a line and a page break between pages.
        /// </summary>
        private static void WriteDocx(string text, string fileName)
        {
            Word.Body body = new Word.Body();
            foreach (string page in text.TrimEnd('\f').Split('\f'))
            {
                if (body.HasChildren)
                    body.Append(new Word.Paragraph(new Word.Run(new Word.Break { Type = Word.BreakValues.Page })));
                foreach (string line in page.Split('\n'))
                    body.Append(new Word.Paragraph(new Word.Run(new Word.Text(line))));
            }
            using (WordprocessingDocument word = WordprocessingDocument.Create(fileName, OpenXml::DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                word.AddMainDocumentPart().Document = new Word.Document(body);
        }

        /// <summary>
        /// An Excel 97 workbook with one sheet and one row a line.
        /// </summary>
        private static void WriteXls(string text, string fileName)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet();
            string[] lines = text.Replace('\f', '\n').Split('\n');
            for (int row = 0; row < lines.Length; row++)
                sheet.CreateRow(row).CreateCell(0).SetCellValue(lines[row]);
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
                workbook.Write(stream);
        }
    }
}
