/*
 * Saves PDF bytes under the given name with a .pdf suffix in the personal Documents folder. The
 * full path is stored in FileName, where callers read it after CreatePDF returns.
 */
using MiteDex.Droid.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using Xamarin;
using Xamarin.Forms;
using Environment = System.Environment;
using Path = System.IO.Path;

[assembly: Dependency(typeof(Document))]
namespace MiteDex.Droid.Helper

{
    
    public class Document : IDocument
    {
        private Android.Content.Context context = Android.App.Application.Context;
        public string FileName { get; set; }

        public void CreatePDF(string fileName, byte[] pdfBytes, bool isModalPage) {

           //save  PDF to the Documents folder

            var documentFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // For example, "report" becomes ".../report.pdf".
            var filePath = Path.Combine(documentFolderPath, fileName + ".pdf");


            // This overwrites any existing file with the same name.
            System.IO.File.WriteAllBytes(filePath, pdfBytes);

            // This is reached only if the write succeeded; otherwise FileName keeps its previous
            // value.
            FileName = filePath;


        }

    }
}
