/*
 * Converts every file named from the third argument on into the folder named first, all with the
 * numeric OutType given second. Secure.Instance.Algorithm runs before anything else so that the
 * registration state and remaining days are already set when they are printed and when the batch
 * runs. ProcessImages calls the first callback as a file starts and the second as it ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CydeVel;
using CydeVel.Library.CydeVel;

namespace Example
{
    /// <summary>
    /// Example.exe OUTFOLDER OUTTYPE FILE...: converts each file with the given OutType.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Secure.Instance.Algorithm();
            Console.WriteLine("IsRegistered: " + Secure.Instance.IsRegistered + ", RemainingDays: " + Secure.Instance.RemainingDays);

            List<PdfFile> pdfFiles = new List<PdfFile>();
            // Input files begin at index 2, and OutType is parsed again for each file.
            for (int i = 2; i < args.Length; i++)
            {
                PdfFile pdfFile = new PdfFile();
                pdfFile.ImagePath = Path.GetFullPath(args[i]);
                pdfFile.FileName = Path.GetFileName(args[i]);
                pdfFile.OutType = int.Parse(args[1]);
                pdfFile.IsSelected = true;
                pdfFiles.Add(pdfFile);
            }

            Directory.CreateDirectory(args[0]);
            CydeVel.Library.Convert.ProcessImages(pdfFiles, Path.GetFullPath(args[0]),
                pdfFile => Console.WriteLine("Converting " + pdfFile.FileName),
                pdfFile => Console.WriteLine("Done " + pdfFile.FileName + ": " + pdfFile.OutputFileName + ", converted: " + pdfFile.IsFileConverted),
                null);
        }
    }
}
