/*
 * Runs saved step lines through Hosted.Describe, which returns a pair: the sentence at index 0 and
 * the step as saved again at index 1. The tests check four things. Describing the saved form a
 * second time gives the same pair. Encrypted passwords stay encrypted when saved. Legacy tags and
 * attribute names are rewritten to current ones. Unknown or unlicensed tags throw. A last test
 * checks that the environment-variable list binder sees a variable this process set.
 */
using System;
using System.IO;
using BelveNex.Host;
using BelveNex.Plugins.SystemPlugin.Actions;
using BelveNex.Plugins.SystemPlugin.Binders.EnvironmentVariables;
using Xunit;
using static BelveNex.Plugins.SystemPlugin.Tests.DescribeTests;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// The host's part around the sentences: upgrades, legacy tags, licence, saving and editor lists.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void SavedStepsDescribeAndSaveAlike()
        {
            // Each line is one saved step. Feeding its saved form back in must give the identical
            // pair, so describing and saving settle after one pass.
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "all-steps.aml")))
            {
                // Steps with the WMI tag are skipped because describing them throws for want of a
                // licence, as the licence test below shows.
                if (line.Contains("AMWMI")) continue;
                string[] first = Hosted.Describe(line);
                string[] again = Hosted.Describe(first[1]);
                Assert.Equal(first, again);
            }
        }

        [Fact]
        public void PasswordsAreSavedEncryptedAndReadBackAsTyped()
        {
            var context = new Context(null, new ProcessesAction().CryptPassphrase);
            string saved = Hosted.Describe("<AMPROCESSES ACTIVITY=\"end\" PROCESSID=\"7\" REMOTEMACHINE=\"srv\" PASSWORD=\"" + context.Encrypt("s3cret") + "\" />")[1];
            string password = new Plugins.AmlParam(saved).GetString("PASSWORD");
            // The saved PASSWORD attribute is still in encrypted form, and decrypting it with the
            // same passphrase gives back what was typed.
            Assert.True(context.IsEncrypted(password));
            Assert.Equal("s3cret", context.Decrypt(password));
        }

        [Fact]
        public void OldStepsAreUpgradedOrReachTheirActivity()
        {
            Assert.Equal(new[] { "Restart the computer", "<AMCOMPUTER ACTIVITY=\"restart\" />" }, Hosted.Describe("<AMSESSION ACTIVITY=\"restart\" />"));
            Assert.Equal("<AMCOMPUTER ACTIVITY=\"system_time\" SERVER=\"ntp\" />", Hosted.Describe("<AMSETDATEANDTIME SERVER=\"ntp\" />")[1]);
            // A process wait moves to the AMWAIT tag, and its ACTION attribute is renamed
            // PROCESSACTION. Below, SERVICENAME likewise becomes SERVICE.
            Assert.Equal(new[] { "Wait until process \"app\" is not running", "<AMWAIT ACTIVITY=\"process\" PROCESSACTION=\"end\" PROCESS=\"app\" />" },
                Hosted.Describe("<AMPROCESSES ACTIVITY=\"wait\" PROCESS=\"app\" ACTION=\"end\" />"));
            Assert.Equal(new[] { "Clear the clipboard", "<AMCLIPBOARD ACTIVITY=\"clear\" />" }, Hosted.Describe("<AMCLIPBOARDCLEAR />"));
            Assert.Equal("<AMSERVICES ACTIVITY=\"stop\" SERVICE=\"spool\" />", Hosted.Describe("<AMSERVICES ACTIVITY=\"stop\" SERVICENAME=\"spool\" />")[1]);
        }

        [Fact]
        public void AnActionNeedingALicenceTheHostLacksIsRefused()
        {
            var e = Assert.Throws<InvalidOperationException>(() => Hosted.Describe("<AMWMI ACTIVITY=\"query\" />"));
            Assert.Contains("Professional licence", e.Message);
            Assert.Throws<InvalidOperationException>(() => Hosted.Describe("<AMNOSUCHTHING />"));
        }

        [Fact]
        public void VariablesListsWhatThisProcessSet()
        {
            // The variable is set at process scope, so a binder listing that scope must include
            // it. It stays set for the rest of the run.
            Environment.SetEnvironmentVariable("SYSTEMPLUGIN_TEST_VARIABLE", "1");
            var binder = new ListBinder { EnvVarScope = VariableScope.Process };
            Assert.Contains("SYSTEMPLUGIN_TEST_VARIABLE", binder.Variables);
        }
    }
}
