// Stand-in for the terminal's receipt printer, a device: each receipt is appended to the file named
// by the setting PRINTER_FILE (default "printer.txt" in the current folder), followed by a cut line,
// so a run can read what was printed.
using System;
using System.IO;

namespace Printing
{
    public static class ReceiptPrinter
    {
        public const string CutLine = "--------------------------------";

        public static void Print(string receipt)
        {
            string file = Environment.GetEnvironmentVariable("PRINTER_FILE");
            if (string.IsNullOrEmpty(file))
            {
                file = "printer.txt";
            }
            File.AppendAllText(file, receipt + "\n" + CutLine + "\n");
        }
    }
}
