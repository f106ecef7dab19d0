/*
 * Resolves typed command lines through CommandLine and LocalManager.FindExecutable in a throwaway
 * setup. The setup is a temporary directory with bin, work and a spaced folder, a PATH made of a
 * missing folder, an empty entry and bin, and registry keys whose names carry a random tag. xUnit
 * builds a new instance for each test, so the constructor and Dispose wrap every test. Dispose
 * restores PATH, deletes every key name any test might have made, then removes the directory.
 */
using System;
using System.IO;
using BelveNex.Plugins.SystemPlugin.Actions.Run;
using BelveNex.Plugins.SystemPlugin.ServiceManagers;
using Microsoft.Win32;
using Xunit;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// Resolving what a user types into a program and its arguments, on files, a search path and
    /// registry keys that each test makes itself.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        const string AppPaths = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";
        /// <summary>
        /// A fresh folder for each instance, so no test sees another test's files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "cmdline-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Eight hex characters appended to every registry name made here, keeping these keys apart
        /// from existing ones and from other runs.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the PATH from before
        /// the constructor replaces it.
        /// </summary>
        readonly string oldPath = Environment.GetEnvironmentVariable("PATH");

        public CommandLineTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "bin"));
            Directory.CreateDirectory(Path.Combine(dir, "dir with space"));
            Directory.CreateDirectory(Path.Combine(dir, "work"));
            // The code splits the search path on ';', as Windows writes it.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "missing") + ";;" + Path.Combine(dir, "bin"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", oldPath);
            // Every hive and name is tried whether or not the test created it; the false argument
            // lets a missing key pass without an exception.
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
                foreach (string name in new[] { "m", "u", "both" })
                    root.DeleteSubKeyTree(AppPaths + name + tag + ".exe", false);
            foreach (string name in new[] { ".a" + tag, ".b" + tag, ".w" + tag, "Doc" + tag })
                Registry.ClassesRoot.DeleteSubKeyTree(name, false);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes an empty file and returns its full path; the folder must already exist, which
        /// holds only for bin, work and the spaced folder.
        /// </summary>
        string File(string relative)
        {
            string path = Path.Combine(dir, relative);
            System.IO.File.WriteAllText(path, "");
            return path;
        }

        /// <summary>
        /// Sets the key's unnamed default value, creating the key or opening it if it is already
        /// there.
        /// </summary>
        static void SetDefault(RegistryKey root, string subKey, string value)
        {
            using (RegistryKey key = root.CreateSubKey(subKey)) key.SetValue("", value);
        }

        /// <summary>
        /// Packs FilePath and Arguments into one array, so each case compares both with a single
        /// Assert.Equal.
        /// </summary>
        static string[] Resolve(string typed, string workingDirectory = null)
        {
            var commandLine = new CommandLine(typed, workingDirectory, false);
            return new[] { commandLine.FilePath, commandLine.Arguments };
        }

        [Fact]
        public void ResolvesProgramsAndDocuments()
        {
            string tool = File("bin/tool.exe"), script = File("bin/script.bat"), spaced = File("dir with space/app.exe");
            string machine = File("work/m.exe"), user = File("work/u.exe"), viewer = File("work/viewer.exe");
            SetDefault(Registry.LocalMachine, AppPaths + "m" + tag + ".exe", machine);
            SetDefault(Registry.CurrentUser, AppPaths + "u" + tag + ".exe", user);
            SetDefault(Registry.ClassesRoot, ".a" + tag, "Doc" + tag);
            SetDefault(Registry.ClassesRoot, @"Doc" + tag + @"\shell\open\command", "\"" + viewer + "\" \"%1\"");
            SetDefault(Registry.ClassesRoot, @".b" + tag + @"\shell\open\command", viewer);
            string quoted = File("work/report one.a" + tag), plain = File("work/notes.b" + tag), orphan = File("work/data.zz" + tag);

            // tool has no extension and sits in bin, the third PATH entry, after the missing
            // folder and the empty entry; everything after the first space comes back as the
            // arguments.
            Assert.Equal(new[] { tool, "-v x" }, Resolve("tool -v x"));
            Assert.Equal(new[] { script, "a b" }, Resolve("script.bat a b"));
            // A quoted path containing a space and no extension still resolves to app.exe, and the
            // quotes do not reach FilePath.
            Assert.Equal(new[] { spaced, "x" }, Resolve("\"" + Path.Combine(dir, "dir with space", "app") + "\" x"));
            // Found only through the machine-hive App Paths key; with nothing typed after the
            // name, Arguments is an empty string, not null.
            Assert.Equal(new[] { machine, "" }, Resolve("m" + tag));
            Assert.Equal(new[] { user, "--now" }, Resolve("u" + tag + " --now"));
            // The .a extension names the class Doc plus tag, whose open command puts the document
            // at "%1", so the path comes back quoted as the whole arguments.
            Assert.Equal(new[] { viewer, "\"" + quoted + "\"" }, Resolve("\"" + quoted + "\""));
            // The .b key has its own open command with no placeholder, and the document path,
            // which has no space, comes back bare as the arguments.
            Assert.Equal(new[] { viewer, plain }, Resolve(plain));
            // An extension with no class key fails with an ActivityException whose code is
            // RunError.CannotFindFile.
            var e = Assert.Throws<ActivityException>(() => Resolve(orphan));
            Assert.Equal((int)RunError.CannotFindFile, e.Code);
        }

        [Fact]
        public void SearchPathComesFirstThenMachineThenUserHiveThenWorkingDirectory()
        {
            string onPath = File("bin/both" + tag + ".exe");
            SetDefault(Registry.LocalMachine, AppPaths + "both" + tag + ".exe", File("work/machine.exe"));
            SetDefault(Registry.CurrentUser, AppPaths + "both" + tag + ".exe", File("work/user.exe"));
            // Trace: while bin holds the file, PATH wins over both App Paths keys; deleting the
            // file yields the machine entry, and deleting that key yields the user entry.
            Assert.Equal(onPath, Resolve("both" + tag)[0]);
            System.IO.File.Delete(onPath);
            Assert.Equal(Path.Combine(dir, "work/machine.exe"), Resolve("both" + tag)[0]);
            Registry.LocalMachine.DeleteSubKeyTree(AppPaths + "both" + tag + ".exe");
            Assert.Equal(Path.Combine(dir, "work/user.exe"), Resolve("both" + tag)[0]);

            string local = File("work/local.exe");
            // work is not on PATH, so local is found only through the working directory passed in;
            // once bin also holds local.exe, PATH shadows it.
            Assert.Equal(local, Resolve("local", Path.Combine(dir, "work"))[0]);
            string shadow = File("bin/local.exe");
            Assert.Equal(shadow, Resolve("local", Path.Combine(dir, "work"))[0]);

            // The executable finder of the processes action asks App Paths before the search path,
            // and tries .exe, .bat, .com, then .cmd.
            SetDefault(Registry.LocalMachine, AppPaths + "m" + tag + ".exe", File("work/registered.exe"));
            File("bin/m" + tag + ".exe");
            // bin holds m plus tag .exe on PATH, yet the App Paths entry is returned.
            Assert.Equal(Path.Combine(dir, "work/registered.exe"), LocalManager.FindExecutable("m" + tag + ".exe", null));
            File("bin/run.cmd");
            // Only run.cmd exists at this point, so the last extension tried is the one found;
            // adding run.bat next changes the answer.
            Assert.Equal(Path.Combine(dir, "bin/run.cmd"), LocalManager.FindExecutable("run", null));
            File("bin/run.bat");
            Assert.Equal(Path.Combine(dir, "bin/run.bat"), LocalManager.FindExecutable("run", null));
            // When nothing matches anywhere, the result is null rather than an exception, even
            // with a working directory passed.
            Assert.Null(LocalManager.FindExecutable("absent", Path.Combine(dir, "work")));
        }

        [Fact]
        public void OpenCommandsTakeTheDocumentAtTheirPlaceholders()
        {
            string viewer = File("work/viewer.exe"), word = File("work/winword.exe"), doc = File("work/a b.w" + tag);
            SetDefault(Registry.ClassesRoot, ".w" + tag, "Doc" + tag);
            var command = @"Doc" + tag + @"\shell\open\command";

            // The first placeholder takes the document without doubling its quotes; the rest go,
            // a quoted empty one with its quotes.
            SetDefault(Registry.ClassesRoot, command, "\"" + viewer + "\" \"%1\" \"%2\" %L");
            Assert.Equal(new[] { viewer, "\"" + doc + "\"" }, Resolve("\"" + doc + "\""));

            SetDefault(Registry.ClassesRoot, command, "\"" + viewer + "\" -p %L");
            // An unquoted %L takes the document path as it is, so the path's space is left
            // unquoted in the arguments.
            Assert.Equal(new[] { viewer, "-p " + doc }, Resolve("\"" + doc + "\""));

            // The office programs' new-window and no-startup switches are dropped.
            SetDefault(Registry.ClassesRoot, command, "\"" + word + "\" /n \"%1\"");
            Assert.Equal(new[] { word, "\"" + doc + "\"" }, Resolve("\"" + doc + "\""));
        }
    }
}
