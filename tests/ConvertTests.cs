/*
 * Runs whole conversions through ProcessImages on PDFs built with iTextSharp, then checks the
 * output names, the file contents and which files reached the start and end callbacks. Each test
 * has its own random folder under the temp path, with outputs in an "out" folder inside it. The
 * constructor creates the folder, and Dispose deletes it and puts back the registration state read
 * when the test object was made. Process sets IsRegistered just before each batch, so one test's
 * choice does not carry into another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CydeVel;
using CydeVel.Library.CydeVel;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

// The conversions share the converter's fixed temp folder, and every test here shares
// Secure.Instance: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ConvertTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh name here.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// This is read before any test changes the state, and Dispose restores it.
        /// </summary>
        private readonly ApplicationStat _registered = Secure.Instance.IsRegistered;
        /// <summary>
        /// The recorders fill only through the callbacks passed in Process, so their contents show
        /// which files started and ended, and in what order.
        /// </summary>
        private readonly List<PdfFile> _started = new List<PdfFile>();
        private readonly List<PdfFile> _ended = new List<PdfFile>();

        public ConvertTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Secure.Instance.IsRegistered = _registered;
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes a PDF with one page for each given text.
        /// </summary>
        private string MakePdf(string name, params string[] pages)
        {
            string path = Path.Combine(_folder, name);
            Document document = new Document();
            PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
            document.Open();
            foreach (string page in pages)
            {
                document.NewPage();
                // NewPage comes before each Add, so the nth text lands on page n; the
                // page-selection tests count on the third text being on page 3.
                document.Add(new Paragraph(page, FontFactory.GetFont("Helvetica", 24)));
            }
            document.Close();
            return path;
        }

        private PdfFile Entry(string path, int outType)
        {
            PdfFile pdfFile = new PdfFile();
            pdfFile.ImagePath = path;
            pdfFile.FileName = Path.GetFileName(path);
            pdfFile.OutType = outType;
            pdfFile.IsSelected = true;
            return pdfFile;
        }

        private void Process(ApplicationStat registered, params PdfFile[] pdfFiles)
        {
            Secure.Instance.IsRegistered = registered;
            string outFolder = Path.Combine(_folder, "out");
            Directory.CreateDirectory(outFolder);
            // Passing the lists' Add methods as the callbacks records each PdfFile that the batch
            // starts and ends.
            CydeVel.Library.Convert.ProcessImages(new List<PdfFile>(pdfFiles), outFolder, _started.Add, _ended.Add, null);
        }

        [Fact]
        public void OcrWritesTheRecognizedTextInTheOutFolder()
        {
            PdfFile pdfFile = Entry(MakePdf("letter.pdf", "The quick brown fox"), 6);

            Process(ApplicationStat.Registered, pdfFile);

            Assert.True(pdfFile.IsFileConverted);
            // The expected name joins the out folder and the file name with a literal backslash,
            // which is how the output path is compared here, and the extension becomes .txt for
            // OutType 6.
            Assert.Equal(Path.Combine(_folder, "out") + "\\letter.txt", pdfFile.OutputFileName);
            Assert.Contains("The quick brown fox", File.ReadAllText(pdfFile.OutputFileName));
            Assert.Equal(new[] { pdfFile }, _started);
            Assert.Equal(new[] { pdfFile }, _ended);
        }

        [Fact]
        public void PdfFocusWritesTheTextAsWord()
        {
            // OutType 2 gives a .doc name, and the words are found with ReadAllText because the
            // expected text appears in the written file as plain characters.
            PdfFile pdfFile = Entry(MakePdf("letter.pdf", "The quick brown fox"), 2);

            Process(ApplicationStat.Registered, pdfFile);

            Assert.True(pdfFile.IsFileConverted);
            Assert.Equal(Path.Combine(_folder, "out") + "\\letter.doc", pdfFile.OutputFileName);
            Assert.Contains("The quick brown fox", File.ReadAllText(pdfFile.OutputFileName));
            Assert.Equal(new[] { pdfFile }, _ended);
        }

        [Fact]
        public void UnregisteredPdfGetsTheDemoWatermarkAndPagesOneAndTwo()
        {
            PdfFile pdfFile = Entry(MakePdf("report.pdf", "Alpha page", "Bravo page", "Charlie page"), 6);

            // When unregistered, a three-page input yields the text of pages 1 and 2 plus "Demo
            // version", and the third page is missing from the output.
            Process(ApplicationStat.NotRegistered, pdfFile);

            string text = File.ReadAllText(pdfFile.OutputFileName);
            Assert.Contains("Demo version", text);
            Assert.Contains("Alpha page", text);
            Assert.Contains("Bravo page", text);
            Assert.DoesNotContain("Charlie", text);
        }

        [Fact]
        public void RegisteredCopyTakesThePagesListedInFourDeb()
        {
            PdfFile pdfFile = Entry(MakePdf("report.pdf", "Alpha page", "Bravo page", "Charlie page"), 6);
            // The folder is created first because a batch deletes it when it ends.
            Directory.CreateDirectory(ConverterWrapper.GetTempPath());
            // Each entry is a file name, a page number and a blank line; the entry for another
            // name does not apply, and the 3 under report.pdf leaves only the third page's text.
            File.WriteAllText(Path.Combine(ConverterWrapper.GetTempPath(), "4.deb"), "Übersicht.pdf\n1\n\nreport.pdf\n3\n\n");

            Process(ApplicationStat.Registered, pdfFile);

            string text = File.ReadAllText(pdfFile.OutputFileName);
            Assert.Contains("Charlie page", text);
            Assert.DoesNotContain("Alpha", text);
            Assert.DoesNotContain("Bravo", text);
        }

        [Fact]
        public void BatchSkipsUnselectedFilesAndAppliesAllOutTypeOnce()
        {
            PdfFile skipped = Entry(MakePdf("skipped.pdf", "Skipped"), 6);
            // An unselected file gets no callbacks and stays unconverted.
            skipped.IsSelected = false;
            PdfFile batch = Entry(MakePdf("batch.pdf", "Batch type"), 2);
            // With the first-time flag set, AllOutType 6 replaces this file's OutType 2, so it is
            // written as .txt, and the flag ends up cleared.
            batch.AllOutType = 6;
            batch.IsFirstTimeAllOutType = true;

            Process(ApplicationStat.Registered, skipped, batch);

            Assert.False(skipped.IsFileConverted);
            Assert.Equal(new[] { batch }, _started);
            Assert.Equal(new[] { batch }, _ended);
            Assert.EndsWith("batch.txt", batch.OutputFileName);
            Assert.Equal(6, batch.OutType);
            Assert.False(batch.IsFirstTimeAllOutType);
        }

        [Fact]
        public void PdfFocusLeavesAFileThatIsNoPdfUnconverted()
        {
            string path = Path.Combine(_folder, "notes.txt");
            File.WriteAllText(path, "no pdf");
            // A plain text file given OutType 3 is read as having no pages.
            PdfFile pdfFile = Entry(path, 3);

            Process(ApplicationStat.Registered, pdfFile);

            Assert.False(pdfFile.IsFileConverted);
            Assert.Null(pdfFile.OutputFileName);
            // The end callback still fires for the unconverted file.
            Assert.Equal(new[] { pdfFile }, _ended);
            // An empty out folder shows that nothing was written, not even a partial file.
            Assert.Empty(Directory.GetFiles(Path.Combine(_folder, "out")));
        }
    }
}
