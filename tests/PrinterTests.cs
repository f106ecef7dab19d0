/*
 * Drives the printer helpers against a CUPS server through its command-line tools. Each test
 * instance adds a fresh queue with lpadmin in the constructor. Dispose removes that queue and the
 * PDF@localhost connection and makes PDF the default again. The tests list printers, set the
 * default, add a connection, read printer info, switch a queue offline and delete it. They also
 * print a text and wait for cups-pdf to write the file, print through a helper script, and
 * describe print steps, once in a separate host process that can reach no print server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Printing;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Printer;
using Xunit;
using static BelveNex.Plugins.SystemPlugin.Tests.DescribeTests;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// Printers on CUPS (stubs/cups/start-cups): the default queue PDF, whose jobs cups-pdf writes
    /// into ~/PDF, and a queue of this class's own.
    /// </summary>
    public class PrinterTests : IDisposable
    {
        /// <summary>
        /// The suffix is six hex characters of a new GUID, for example "Testa1b2c3", so each
        /// instance's queue has its own name.
        /// </summary>
        readonly string queue = "Test" + Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>
        /// Runs lpadmin, waits for it, and reports success as exit code 0. Standard error is
        /// redirected so its messages stay out of the test output.
        /// </summary>
        static bool Lpadmin(string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo("lpadmin", arguments) { UseShellExecute = false, RedirectStandardError = true });
            process.WaitForExit();
            return process.ExitCode == 0;
        }

        /// <summary>
        /// Lists queued jobs with lpstat -o. An empty trimmed result means no job is left in any
        /// queue.
        /// </summary>
        static string Lpstat()
        {
            Process process = Process.Start(new ProcessStartInfo("lpstat", "-o") { UseShellExecute = false, RedirectStandardOutput = true });
            string jobs = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return jobs.Trim();
        }

        public PrinterTests()
        {
            // -E enables the queue and lets it accept jobs, -v sends its jobs to the cups-pdf
            // backend, and -m picks the driver file. If lpadmin fails, the constructor fails and
            // the test does not run.
            Assert.True(Lpadmin("-p " + queue + " -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -o printer-is-shared=false"));
        }

        public void Dispose()
        {
            // Results are ignored here because a test may already have removed the queue or never
            // created the connection.
            Lpadmin("-x " + queue);
            Lpadmin("-x PDF@localhost");
            // Makes PDF the default again, since several tests change the default printer.
            Lpadmin("-d PDF");
        }

        [Fact]
        public void ListsSetsConnectsAndDeletesPrinters()
        {
            Assert.Contains("PDF", PrinterBase.GetPrinterNames());
            Assert.Contains(queue, PrinterBase.GetPrinterNames());

            // Both setters are checked against the default queue name that LocalPrintServer
            // reports. An unknown name gives false rather than an exception.
            Assert.True(Defaultprinter.SetDefaultPrinter(queue));
            Assert.Equal(queue, new LocalPrintServer().DefaultPrintQueue.FullName);
            Assert.True(PrinterHelper.SetDefaultPrinter("PDF"));
            Assert.Equal("PDF", new LocalPrintServer().DefaultPrintQueue.FullName);
            Assert.False(PrinterHelper.SetDefaultPrinter("NoSuchPrinter"));

            // The UNC-style name \\localhost\PDF becomes the CUPS queue "PDF@localhost". A string
            // not in that form is refused with false.
            Assert.True(PrinterHelper.AddPrinterConnection(@"\\localhost\PDF"));
            Assert.Contains("PDF@localhost", PrinterBase.GetPrinterNames());
            Assert.False(PrinterHelper.AddPrinterConnection("no connection"));

            // The info comes back as a six-item row: the name, the device URI, the driver's model
            // name, the queue name again and two flags as text.
            Assert.Equal(new object[] { queue, "cups-pdf:/", "Generic CUPS-PDF Printer (w/ options)", queue, "False", "True" }, PrinterHelper.GetPrinterInfo(queue).ToArray());
            Assert.True(PrinterHelper.IsPrinterOnline(queue));
            // A disabled queue reads as offline, and so does an enabled queue that rejects jobs.
            // The queue is enabled again before cupsreject so the second case is checked on its
            // own.
            Process.Start("cupsdisable", queue).WaitForExit();
            Assert.False(PrinterHelper.IsPrinterOnline(queue));
            Process.Start("cupsenable", queue).WaitForExit();
            Process.Start("cupsreject", queue).WaitForExit();
            Assert.False(PrinterHelper.IsPrinterOnline(queue));

            Assert.True(PrinterHelper.DeletePrinter("PDF@localhost"));
            Assert.DoesNotContain("PDF@localhost", PrinterBase.GetPrinterNames());
            // Deleting a queue that is already gone returns false rather than throwing.
            Assert.False(PrinterHelper.DeletePrinter("PDF@localhost"));
        }

        [Fact]
        public void PrintsATextAndFiles()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Counts the PDFs already there, so the check below asks for exactly one new file
            // whatever earlier runs left behind.
            int before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Length : 0;
            Assert.True(PrinterHelper.SendStringToPrinter("Printed by the system plug-in's tests"));
            var wait = Stopwatch.StartNew();
            // Polls every 200 ms for the count to rise. The 30-second limit is shared with the
            // next loop because the same stopwatch keeps running.
            while ((!Directory.Exists(folder) || Directory.GetFiles(folder, "*.pdf").Length == before) && wait.Elapsed < TimeSpan.FromSeconds(30))
                System.Threading.Thread.Sleep(200);
            Assert.Equal(before + 1, Directory.GetFiles(folder, "*.pdf").Length);
            // Waits for the job queue to empty so that later work does not see this job.
            while (Lpstat().Length > 0 && wait.Elapsed < TimeSpan.FromSeconds(30))
                System.Threading.Thread.Sleep(200);

            // Printing a file goes through the shell, which has no association here; a program
            // runs once a copy with the printer as its argument, each run waited for.
            string dir = Path.Combine(Path.GetTempPath(), "print-" + queue);
            Directory.CreateDirectory(dir);
            string document = Path.Combine(dir, "report.txt"), program = Path.Combine(dir, "printer.sh"), log = Path.Combine(dir, "log");
            File.WriteAllText(document, "report");
            // The script sleeps, then appends its first argument to the log. Two "PDF" lines
            // therefore show two runs, each given the printer name and each finished before the
            // log is read.
            File.WriteAllText(program, "#!/bin/sh\nsleep 0.3\necho \"$1\" >> " + log + "\n");
            Process.Start("chmod", "+x " + program).WaitForExit();
            // The text file has no program to run it, so printing it throws. An empty printer name
            // throws as well.
            Assert.Throws<ActivityException>(() => PrinterHelper.PrintFile(document, "PDF", 1));
            PrinterHelper.PrintFile(program, "PDF", 2);
            Assert.Equal(new[] { "PDF", "PDF" }, File.ReadAllLines(log));
            Assert.Throws<ActivityException>(() => PrinterHelper.PrintFile(document, "", 1));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DescribesPrintSteps()
        {
            // Without PRINTER, the sentence names the current default, PDF. The keyword
            // "allavailable" means every printer, and URL="yes" switches to the web-page form that
            // uses SITE.
            Assert.Equal("Print \"r.txt\" on the default printer \"PDF\"", Sentence("<AMPRINTER ACTIVITY=\"print\" FILE=\"r.txt\" />"));
            Assert.Equal("Print \"r.txt\" on printer \"Other\"", Sentence("<AMPRINTER ACTIVITY=\"print\" FILE=\"r.txt\" PRINTER=\"Other\" />"));
            Assert.Equal("Print \"r.txt\" on all printers", Sentence("<AMPRINTER ACTIVITY=\"print\" FILE=\"r.txt\" PRINTER=\"allavailable\" />"));
            Assert.Equal("Print web page \"http://example.test/\"", Sentence("<AMPRINT URL=\"yes\" SITE=\"http://example.test/\" />"));

            // With its default deleted, CUPS has no default printer.
            Assert.True(Defaultprinter.SetDefaultPrinter(queue));
            Assert.True(PrinterHelper.DeletePrinter(queue));
            Assert.Equal("Print \"r.txt\" (no default printer is set)", Sentence("<AMPRINTER ACTIVITY=\"print\" FILE=\"r.txt\" />"));
            // Makes PDF the default again, since the queue this instance added is now deleted.
            Assert.True(PrinterHelper.SetDefaultPrinter("PDF"));

            // The host, started on a machine whose print system has no printers.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<AMPRINTER ACTIVITY=\"print\" FILE=\"r.txt\" />\n");
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BelveNex.Host.exe") + "\" describe \"" + file + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // Pointing CUPS_SERVER at a path that does not exist leaves the child host without a
            // print server, so it sees no printers.
            start.EnvironmentVariables["CUPS_SERVER"] = "/nonexistent";
            Process host = Process.Start(start);
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            // The temp file is deleted before the assert, so it goes even when the assert fails.
            File.Delete(file);
            // The host's describe command prints each sentence indented by two spaces.
            Assert.Contains("  Print (no printer is installed)", output);
        }
    }
}
