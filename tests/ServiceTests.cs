/*
 * Tests the local and remote service managers and the editor's service-list binder against a
 * service table kept in a temp file. The constructor points WINSTAND_SCM_FILE at the file and
 * makes "labserver" count as this machine. It then writes five tab-separated services: base and
 * child running, with child depending on base; off disabled; slow starting; and a driver. xUnit
 * builds a new instance for every test, so each test starts from this table. Dispose deletes the
 * file.
 */
using System;
using System.IO;
using System.Linq;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Actions.Services;
using BelveNex.Plugins.SystemPlugin.Binders.Services;
using BelveNex.Plugins.SystemPlugin.ServiceManagers;
using Xunit;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// Services, local and remote, on the service control manager stand-in, whose services this
    /// class writes into a file of its own. The remote name "labserver" is pointed at this machine.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates a new empty file, which the constructor then fills.
        /// </summary>
        readonly string file = Path.GetTempFileName();

        public ServiceTests()
        {
            Environment.SetEnvironmentVariable("WINSTAND_SCM_FILE", file);
            Environment.SetEnvironmentVariable("WINSTAND_WMI_LOCAL_NAMES", "labserver");
            // name, display name, type, start type, error control, state, path, dependencies, account
            File.WriteAllLines(file, new[]
            {
                "base\tBase service\t16\t3\t1\t4\t/usr/bin/base\t\tLocalSystem",
                "child\tChild service\t32\t3\t1\t4\t/usr/bin/child\tbase\tLocalSystem",
                "off\tDisabled service\t16\t4\t1\t1\t/usr/bin/off\t\tLocalSystem",
                "slow\tSlow service\t16\t3\t1\t2\t/usr/bin/slow\t\tLocalSystem",
                "disk\tDisk driver\t1\t0\t1\t4\tdisk.sys\t\t",
            });
        }

        public void Dispose()
        {
            File.Delete(file);
        }

        static SystemManager Manager(bool remote)
        {
            // The remote manager uses the domain "lab" and fixed credentials. Connect is called
            // before the manager is handed out.
            SystemManager manager = remote ? new RemoteManager("labserver", "lab", "admin", "pw") : (SystemManager)new LocalManager();
            manager.Connect();
            return manager;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void InstallsRunsAndUninstallsAService(bool remote)
        {
            using (SystemManager manager = Manager(remote))
            {
                // A newly installed service reads Stopped. Lookups accept either the display name
                // "Demo service" or the service name "demo".
                manager.InstallService("/usr/bin/demo", "demo", "Demo service", ServiceErrorSeverity.Normal, ServiceType.RunsInOwnProcess, ServiceRunType.Manual, false, null, null);
                Assert.Equal(ServiceState.Stopped, manager.GetServiceState("Demo service"));
                manager.StartService("demo");
                Assert.Equal(ServiceState.Running, manager.GetServiceState("demo"));
                manager.PauseService("demo");
                Assert.Equal(ServiceState.Paused, manager.GetServiceState("demo"));
                manager.ResumeService("demo");
                Assert.Equal(ServiceState.Running, manager.GetServiceState("demo"));
                manager.StopService("demo", false);
                Assert.Equal(ServiceState.Stopped, manager.GetServiceState("demo"));
                manager.UninstallService("demo");
                // Once uninstalled, looking the service up by name throws ServiceNotFound.
                var e = Assert.Throws<ActivityException>(() => manager.GetServiceState("demo"));
                Assert.Equal((int)ServicesError.ServiceNotFound, e.Code);
            }
        }

        [Fact]
        public void ListsTheServicesOfTheEditor()
        {
            var local = new StartBinder { UseRemote = false };
            local.RebuildServiceList();
            // Only display names are listed, and the driver stays out until ShowDevices is set.
            Assert.Equal(new[] { "Base service", "Child service", "Disabled service", "Slow service" }, local.ServiceList);
            local.ShowDevices = true;
            local.RebuildServiceList();
            Assert.Contains("Disk driver", local.ServiceList);

            // "admin@lab" is split into user and domain. "LAB\admin" then replaces both, with the
            // domain taken from the part before the backslash.
            var remote = new StartBinder { UseRemote = true, RemoteMachine = "labserver", RemoteUsername = "admin@lab", RemotePassword = "pw" };
            Assert.Equal("lab", remote.RemoteDomain);
            remote.RemoteUsername = "LAB\\admin";
            Assert.Equal("admin", remote.RemoteUsername);
            Assert.Equal("LAB", remote.RemoteDomain);
            remote.RebuildServiceList();
            // The remote list holds the same four non-driver services, since labserver points to
            // this machine.
            Assert.Equal(4, remote.ServiceList.Count);
            var saved = new Plugins.AmlParam("<AMSERVICES />");
            remote.Save(saved, null);
            // The saved step keeps the machine, domain and user name, and the password is left
            // out.
            Assert.Equal("<AMSERVICES REMOTEMACHINE=\"labserver\" REMOTEDOMAIN=\"LAB\" REMOTEUSERNAME=\"admin\" />", saved.ToString());
            // With a blank password the remote list comes back empty instead of throwing.
            remote.RemotePassword = " ";
            remote.RebuildServiceList();
            Assert.Empty(remote.ServiceList);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AServiceWithRunningDependentsStopsOnlyWithThem(bool remote)
        {
            using (SystemManager manager = Manager(remote))
            {
                // Without the dependents flag, stopping base is refused while child runs, and
                // child keeps running. With the flag, given the display name, both stop.
                var e = Assert.Throws<ActivityException>(() => manager.StopService("base", false));
                Assert.Equal((int)ServicesError.ServiceHasRunningDependents, e.Code);
                Assert.Equal(ServiceState.Running, manager.GetServiceState("child"));
                manager.StopService("Base service", true);
                Assert.Equal(ServiceState.Stopped, manager.GetServiceState("base"));
                Assert.Equal(ServiceState.Stopped, manager.GetServiceState("child"));
            }
        }

        [Fact]
        public void FailuresBecomeTheDeclaredErrors()
        {
            using (SystemManager local = Manager(false))
            using (SystemManager remote = Manager(true))
            {
                // Pending states read alike from the controller and from WMI's texts.
                Assert.Equal(ServiceState.StartPending, local.GetServiceState("slow"));
                Assert.Equal(ServiceState.StartPending, remote.GetServiceState("slow"));

                // The two managers give different codes for the same failure: starting a disabled
                // service is CannotStart locally but ServiceDisabled remotely.
                Assert.Equal((int)ServicesError.CannotStart, Assert.Throws<ActivityException>(() => local.StartService("off")).Code);
                Assert.Equal((int)ServicesError.ServiceDisabled, Assert.Throws<ActivityException>(() => remote.StartService("off")).Code);
                Assert.Equal((int)ServicesError.CannotPause, Assert.Throws<ActivityException>(() => remote.PauseService("off")).Code);
                // Resuming base, which is running rather than paused, gives CannotResume.
                Assert.Equal((int)ServicesError.CannotResume, Assert.Throws<ActivityException>(() => local.ResumeService("base")).Code);
                // Installing under an existing service name gives DuplicateServiceName locally and
                // ServiceExists remotely.
                Assert.Equal((int)ServicesError.DuplicateServiceName, Assert.Throws<ActivityException>(() =>
                    local.InstallService("/x", "base", "B", ServiceErrorSeverity.Normal, ServiceType.RunsInOwnProcess, ServiceRunType.Manual, false, null, null)).Code);
                Assert.Equal((int)ServicesError.ServiceExists, Assert.Throws<ActivityException>(() =>
                    remote.InstallService("/x", "base", "B", ServiceErrorSeverity.Normal, ServiceType.RunsInOwnProcess, ServiceRunType.Manual, false, null, null)).Code);
                Assert.Equal((int)ServicesError.ServiceNotFound, Assert.Throws<ActivityException>(() => remote.StartService("nothing")).Code);
            }
            // "elsewhere" is not in the local-names list, so connecting to it throws CannotRemote.
            var far = new RemoteManager("elsewhere", "lab", "admin", "pw");
            Assert.Equal((int)ServicesError.CannotRemote, Assert.Throws<ActivityException>(() => far.Connect()).Code);
        }
    }
}
