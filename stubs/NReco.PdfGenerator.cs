// Stand-in for NReco.PdfGenerator (not served here; it bundles a Windows wkhtmltopdf):
// GeneratePdf runs Debian's wkhtmltopdf with the HTML on stdin and returns the PDF it writes
// to stdout. Local files may be read, so logos given as file paths show.
using System;
using System.Diagnostics;
using System.IO;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        public byte[] GeneratePdf(string htmlContent)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("/usr/bin/wkhtmltopdf", "-q --enable-local-file-access - -")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(startInfo))
            using (MemoryStream pdf = new MemoryStream())
            {
                // wkhtmltopdf reads all of its input before it writes, so writing first cannot block.
                process.StandardInput.Write(htmlContent);
                process.StandardInput.Close();
                process.StandardOutput.BaseStream.CopyTo(pdf);
                process.WaitForExit();
                if (pdf.Length == 0)
                {
                    throw new InvalidOperationException("wkhtmltopdf wrote no PDF, exit code " + process.ExitCode);
                }
                return pdf.ToArray();
            }
        }
    }
}
