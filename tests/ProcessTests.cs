/*
 * Tests the local and remote process managers on copies of /bin/sleep. The constructor copies
 * sleep into a new temp folder under a random name with a ".bin" extension and makes it
 * executable. It also puts "labserver" in WINSTAND_WMI_LOCAL_NAMES so the remote manager reaches
 * this machine. Each test starts processes through a connected SystemManager, then finds them,
 * changes their priority and affinity and ends them, checking with System.Diagnostics and with
 * ActivityException codes. Dispose kills any copy still running and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelveNex.Plugins.SystemPlugin.Actions.Processes;
using BelveNex.Plugins.SystemPlugin.ServiceManagers;
using Xunit;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// Processes, local and remote, on processes the test starts itself: a copy of sleep under a
    /// name of its own. The remote name "labserver" is pointed at this machine.
    /// </summary>
    public class ProcessTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "procs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// "nap" plus six hex characters, so name patterns match only this instance's processes.
        /// </summary>
        readonly string name = "nap" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string program;

        public ProcessTests()
        {
            Directory.CreateDirectory(dir);
            program = Path.Combine(dir, name + ".bin");
            // A copy gives the process a name of its own, so it can be matched and killed without
            // touching any other sleep.
            File.Copy("/bin/sleep", program);
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("WINSTAND_WMI_LOCAL_NAMES", "labserver");
        }

        public void Dispose()
        {
            // Kills copies left running by a failed test, which would otherwise live for the full
            // 60 seconds.
            foreach (Process process in Process.GetProcessesByName(name + ".bin")) process.Kill();
            Directory.Delete(dir, true);
        }

        static SystemManager Manager(bool remote)
        {
            // The remote manager gets a null domain and fixed credentials. Connect is called here
            // so every test receives a manager that is ready to use.
            SystemManager manager = remote ? new RemoteManager("labserver", null, "admin", "pw") : (SystemManager)new LocalManager();
            manager.Connect();
            return manager;
        }

        /// <summary>
        /// True if the process exits within 5 seconds. GetProcessById throws ArgumentException once
        /// the id no longer exists, which also counts as ended.
        /// </summary>
        static bool Ended(int id)
        {
            try
            {
                return Process.GetProcessById(id).WaitForExit(5000);
            }
            catch (ArgumentException)
            {
                return true;
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CreatesFindsTunesAndEndsProcesses(bool remote)
        {
            using (SystemManager manager = Manager(remote))
            {
                // "60" is sleep's argument in seconds, which keeps the process alive throughout
                // the test. The call returns the new process id.
                int id = manager.CreateProcess(program, "60", dir, ProcessPriority.BelowNormal);
                Assert.Equal(ProcessPriorityClass.BelowNormal, Process.GetProcessById(id).PriorityClass);
                // Every lookup must find the process both with and without WMI. The name lookup
                // uses a trailing * wildcard.
                foreach (bool wmi in new[] { false, true })
                {
                    Assert.Contains(id, manager.FindProcessesByName(name + "*", wmi).Select(p => p.Id));
                    Assert.Equal(name + ".bin", manager.FindProcessById(id, wmi).Single().Name);
                    Assert.Contains(id, manager.FindAllProcesses(wmi).Select(p => p.Id));
                }

                manager.SetProcessPriority(name, ProcessPriority.AboveNormal);
                Assert.Equal(ProcessPriorityClass.AboveNormal, Process.GetProcessById(id).PriorityClass);
                // The remote manager refuses to set affinity with ProcessError even for a valid
                // hex mask, while the local one accepts "1" without a 0x prefix.
                if (remote)
                    Assert.Equal((int)ProcessesError.ProcessError, Assert.Throws<ActivityException>(() => manager.SetProcessAffinity(name, "0x1")).Code);
                else
                    manager.SetProcessAffinity(name, "1");

                manager.EndProcesses(name + ".bin", true);
                Assert.True(Ended(id));
                // With no copy left running, ending by name again throws ProcessNotFound.
                Assert.Equal((int)ProcessesError.ProcessNotFound, Assert.Throws<ActivityException>(() => manager.EndProcesses(name, false)).Code);
            }
        }

        [Fact]
        public void NamesAndAffinitiesAreReadByTheirRules()
        {
            using (SystemManager manager = Manager(false))
            {
                int first = manager.CreateProcess(program, "60", dir, ProcessPriority.Normal);
                int second = manager.CreateProcess(program, "60", dir, ProcessPriority.Normal);

                // A name without a dot matches the file name without its extension, one with a dot
                // the whole file name; * and ? are wildcards.
                foreach (string pattern in new[] { name, name + ".bin", name.Substring(0, 4) + "*", name + ".b?n" })
                    manager.SetProcessPriority(pattern, ProcessPriority.Idle);
                // Every pattern was applied to both processes, so the second one ends up at Idle.
                Assert.Equal(ProcessPriorityClass.Idle, Process.GetProcessById(second).PriorityClass);
                // ".exe" fails to match because a name with a dot is compared with the whole file
                // name, "….bin".
                Assert.Equal((int)ProcessesError.ProcessNotFound, Assert.Throws<ActivityException>(() => manager.SetProcessPriority(name + ".exe", ProcessPriority.Normal)).Code);

                // "zz" is not hex and "0x" has no digits, so both are AffinityNotValid. "0xFF" is
                // accepted.
                foreach (string affinity in new[] { "zz", "0x" })
                    Assert.Equal((int)ProcessesError.AffinityNotValid, Assert.Throws<ActivityException>(() => manager.SetProcessAffinity(name, affinity)).Code);
                manager.SetProcessAffinity(name, "0xFF");

                // A name without a dot matches both instances, so both end.
                manager.EndProcesses(name, false);
                Assert.True(Ended(first) && Ended(second));
            }
        }
    }
}
