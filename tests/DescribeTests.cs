/*
 * Checks the one-line English description the plugin host gives for a step written as an XML tag.
 * One PluginHost over the plugin assembly serves every case, and Sentence keeps only the first
 * entry that Describe returns. The cases pin down which attributes appear in a sentence, what each
 * missing attribute falls back to, and how values are quoted and capitalized.
 */
using BelveNex.Host;
using BelveNex.Plugins.SystemPlugin.Actions;
using Xunit;

namespace BelveNex.Plugins.SystemPlugin.Tests
{
    /// <summary>
    /// The sentence of each activity's step, described through the host's join; one test an action.
    /// </summary>
    public class DescribeTests
    {
        /// <summary>
        /// Built once, when the class is first used, and shared by every test; being internal,
        /// other test classes can reuse the same host.
        /// </summary>
        internal static readonly PluginHost Hosted = new PluginHost(typeof(ClipboardAction).Assembly);

        internal static string Sentence(string tag)
        {
            // Only the first entry of the result is compared; any further entries are ignored.
            return Hosted.Describe(tag)[0];
        }

        [Fact]
        public void Clipboard()
        {
            // Attribute values are echoed inside double quotes, and the variable named by
            // RESULTVARIABLE is quoted the same way.
            Assert.Equal("Get the clipboard text into variable \"clip\"", Sentence("<AMCLIPBOARD ACTIVITY=\"get\" RESULTVARIABLE=\"clip\" />"));
            // Braces in the value come through exactly as written.
            Assert.Equal("Set the clipboard to \"a {b}\"", Sentence("<AMCLIPBOARD ACTIVITY=\"set\" VALUE=\"a {b}\" />"));
            Assert.Equal("Clear the clipboard", Sentence("<AMCLIPBOARD ACTIVITY=\"clear\" />"));
            Assert.Equal("Copy the selection to the clipboard", Sentence("<AMCLIPBOARD ACTIVITY=\"copy\" />"));
            Assert.Equal("Paste the clipboard", Sentence("<AMCLIPBOARD ACTIVITY=\"paste\" />"));
            // With no ACTIVITY attribute the step cuts, the default for this action.
            Assert.Equal("Cut the selection to the clipboard", Sentence("<AMCLIPBOARD />"));
        }

        [Fact]
        public void Computer()
        {
            Assert.Equal("Lock the computer", Sentence("<AMCOMPUTER ACTIVITY=\"lock\" />"));
            // Without ACTIVITY the step logs off; FORCE=YES only appends ", forcefully".
            Assert.Equal("Log off", Sentence("<AMCOMPUTER />"));
            Assert.Equal("Log off, forcefully", Sentence("<AMCOMPUTER ACTIVITY=\"log_off\" FORCE=\"YES\" />"));
            Assert.Equal("Restart the computer", Sentence("<AMCOMPUTER ACTIVITY=\"restart\" />"));
            // Worked case: the clauses come in a fixed order: target computer, delay with its unit
            // capitalized (minutes becomes Minutes), prompt with message, then force.
            Assert.Equal("Restart computer \"srv\" after 2 Minutes, prompting the user with \"Bye\", forcefully",
                Sentence("<AMCOMPUTER ACTIVITY=\"restart\" COMPUTER=\"srv\" PROMPT=\"YES\" DELAY=\"2\" MEASURE=\"minutes\" MESSAGE=\"Bye\" FORCE=\"YES\" />"));
            // PROMPT=YES with no MESSAGE drops the "with" part.
            Assert.Equal("Shut down computer \"srv\", prompting the user",
                Sentence("<AMCOMPUTER ACTIVITY=\"shutdown\" COMPUTER=\"srv\" PROMPT=\"YES\" />"));
            Assert.Equal("Shut down the computer", Sentence("<AMCOMPUTER ACTIVITY=\"shutdown\" />"));
            Assert.Equal("Restart computer \"srv\", prompting the user with \"Save {work}\"",
                Sentence("<AMCOMPUTER ACTIVITY=\"restart\" COMPUTER=\"srv\" PROMPT=\"YES\" MESSAGE=\"Save {work}\" />"));
            // A numbered placeholder such as {0} also comes through unchanged.
            Assert.Equal("Shut down computer \"srv\", prompting the user with \"Save {0}\"",
                Sentence("<AMCOMPUTER ACTIVITY=\"shutdown\" COMPUTER=\"srv\" PROMPT=\"YES\" MESSAGE=\"Save {0}\" />"));
            Assert.Equal("Suspend the computer, waking after 10 Minutes", Sentence("<AMCOMPUTER ACTIVITY=\"suspend\" WAKEDELAY=\"10\" MEASURE=\"minutes\" />"));
            // WAKETIME is six digits of hours, minutes and seconds on a 24-hour clock, shown in
            // 12-hour form: 003005 is 12:30:05 AM and 133830 below is 1:38:30 PM.
            Assert.Equal("Suspend the computer, waking at 12:30:05 AM", Sentence("<AMCOMPUTER ACTIVITY=\"suspend\" WAKETIME=\"003005\" />"));
            Assert.Equal("Hibernate the computer, waking at 1:38:30 PM unless that time has passed, forcefully",
                Sentence("<AMCOMPUTER ACTIVITY=\"hibernate\" WAKETIME=\"133830\" IGNOREWHENLATE=\"YES\" FORCE=\"YES\" />"));
            Assert.Equal("Set the date and time from time server \"ntp.example\"", Sentence("<AMCOMPUTER ACTIVITY=\"system_time\" SERVER=\"ntp.example\" />"));
            // SETTIME="now" adds no clause, so the sentence is the bare one.
            Assert.Equal("Set the date and time", Sentence("<AMCOMPUTER ACTIVITY=\"system_time\" SETTIME=\"now\" />"));
        }

        [Fact]
        public void EnvironmentVariables()
        {
            // With no ACTIVITY and no TYPE, the step gets a User variable.
            Assert.Equal("Get User variable \"HOME\" into variable \"h\"", Sentence("<AMENVVARS NAME=\"HOME\" RESULTVARIABLE=\"h\" />"));
            Assert.Equal("Set Machine variable \"M\" to \"1\"", Sentence("<AMENVVARS ACTIVITY=\"set\" NAME=\"M\" VALUE=\"1\" TYPE=\"machine\" />"));
            // OVERWRITE=NO adds the "unless it exists" clause.
            Assert.Equal("Set User variable \"M\" to \"1\" unless it exists", Sentence("<AMENVVARS ACTIVITY=\"set\" NAME=\"M\" VALUE=\"1\" OVERWRITE=\"NO\" />"));
            Assert.Equal("Append \";/x\" to Process variable \"PATH\"", Sentence("<AMENVVARS ACTIVITY=\"append\" NAME=\"PATH\" VALUE=\";/x\" TYPE=\"process\" />"));
            Assert.Equal("Delete User variable \"M\"", Sentence("<AMENVVARS ACTIVITY=\"delete\" NAME=\"M\" />"));
            Assert.Equal("List Process variables into dataset \"vars\"", Sentence("<AMENVVARS ACTIVITY=\"list\" RESULTDATASET=\"vars\" TYPE=\"process\" />"));
        }

        [Fact]
        public void EventLog()
        {
            Assert.Equal("Log information event \"done\"", Sentence("<AMEVENTLOG MESSAGE=\"done\" />"));
            Assert.Equal("Log warning event \"low\"", Sentence("<AMEVENTLOG MESSAGE=\"low\" TYPE=\"warning\" />"));
            // TYPE is matched as written: lowercase warning gives a warning, but Warning falls to
            // error, and no TYPE at all gives information.
            Assert.Equal("Log error event \"bad\"", Sentence("<AMEVENTLOG MESSAGE=\"bad\" TYPE=\"Warning\" />"));
        }

        [Fact]
        public void Printer()
        {
            Assert.Equal("Get the default printer into variable \"p\"", Sentence("<AMPRINTER RESULTVARIABLE=\"p\" />"));
            // RESULTDATASET adds the all-printers clause after the default printer.
            Assert.Equal("Get the default printer into variable \"p\" and all printers into dataset \"all\"", Sentence("<AMPRINTER RESULTVARIABLE=\"p\" RESULTDATASET=\"all\" />"));
            Assert.Equal("Set the default printer to \"PDF\"", Sentence("<AMPRINTER ACTIVITY=\"set\" PRINTER=\"PDF\" />"));
            // Delete takes its printer from DELETESPECIFICPRINTER, not PRINTER.
            Assert.Equal("Delete printer \"PDF\"", Sentence("<AMPRINTER ACTIVITY=\"delete\" DELETESPECIFICPRINTER=\"PDF\" />"));
        }

        [Fact]
        public void Processes()
        {
            // With no filter attributes the step covers every process.
            Assert.Equal("Get information on all processes", Sentence("<AMPROCESSES />"));
            // PROCESSID takes precedence over PROCESSNAME, and the remote machine is written as
            // the domain, a backslash, then the machine.
            Assert.Equal("Get information on process id 7 on lab\\srv, into dataset \"d\"",
                Sentence("<AMPROCESSES PROCESSID=\"7\" PROCESSNAME=\"x\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" RESULTDATASET=\"d\" />"));
            Assert.Equal("If process \"app\" is running", Sentence("<AMIF ACTIVITY=\"process_running\" PROCESS=\"app\" />"));
            // PROCESSACTION="end" turns the condition into "is not running".
            Assert.Equal("If process id 7 is not running", Sentence("<AMIF ACTIVITY=\"process_running\" PROCESSID=\"7\" PROCESSACTION=\"end\" />"));
            Assert.Equal("If process \"app\" is running on lab\\srv", Sentence("<AMIF ACTIVITY=\"process_running\" PROCESS=\"app\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" />"));
            Assert.Equal("Wait until process id 7 is running on lab\\srv", Sentence("<AMWAIT ACTIVITY=\"process\" PROCESSID=\"7\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" />"));
            Assert.Equal("Loop over all processes, without paths, into dataset \"d\", in descending order",
                Sentence("<AMLOOP TYPE=\"processes\" KEEPPATHS=\"NO\" RESULTDATASET=\"d\" SORT=\"descending\" />"));
            Assert.Equal("Loop over the processes \"a*\" except \"ab\"", Sentence("<AMLOOP TYPE=\"processes\" INCLUDE=\"a*\" EXCLUDE=\"ab\" />"));
            Assert.Equal("Start process \"app\" on lab\\srv and put its id into variable \"pid\"",
                Sentence("<AMPROCESSES ACTIVITY=\"create\" EXECUTABLE=\"app\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" RESULTPID=\"pid\" />"));
            // A RESULTPID of only a space counts as none, so no id clause appears.
            Assert.Equal("Start process \"app\"", Sentence("<AMPROCESSES ACTIVITY=\"create\" EXECUTABLE=\"app\" RESULTPID=\" \" />"));
            // With SAMEPROCESS absent, the sentence asks the process to close first and ends the
            // oldest; nothing ends none, and last ends the newest.
            Assert.Equal("End process \"7\", asking it to close first; if more than one, end the oldest", Sentence("<AMPROCESSES ACTIVITY=\"end\" PROCESSID=\"7\" />"));
            Assert.Equal("End process \"app\"; if more than one, end none", Sentence("<AMPROCESSES ACTIVITY=\"end\" PROCESSNAME=\"app\" SAMEPROCESS=\"nothing\" />"));
            Assert.Equal("End process \"7\" on lab\\srv; if more than one, end the newest",
                Sentence("<AMPROCESSES ACTIVITY=\"end\" PROCESSID=\"7\" SAMEPROCESS=\"last\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" />"));
            Assert.Equal("Set the priority of process \"app\" to high", Sentence("<AMPROCESSES ACTIVITY=\"setpriority\" PROCESSNAME=\"app\" PRIORITY=\"high\" />"));
            // A missing PRIORITY reads as normal.
            Assert.Equal("Set the priority of process \"7\" on lab\\srv to normal", Sentence("<AMPROCESSES ACTIVITY=\"setpriority\" PROCESSID=\"7\" REMOTEMACHINE=\"srv\" DOMAINNAME=\"lab\" />"));
            // The affinity mask is echoed as typed, hex prefix included.
            Assert.Equal("Set the affinity of process \"7\" to 0x3", Sentence("<AMPROCESSES ACTIVITY=\"setaffinity\" PROCESSID=\"7\" AFFINITY=\"0x3\" />"));
        }

        [Fact]
        public void Registry()
        {
            const string key = "KEY=\"HKEY_CURRENT_USER\\Software\\Demo\"";
            // With no ACTIVITY the step creates the key.
            Assert.Equal("Create registry key \"HKEY_CURRENT_USER\\Software\\Demo\"", Sentence("<AMREGISTRY " + key + " />"));
            // This case sets ACTION rather than ACTIVITY, and the sentence is a key delete.
            Assert.Equal("Delete registry key \"HKEY_CURRENT_USER\\Software\\Demo\"", Sentence("<AMREGISTRY ACTION=\"delete_key\" " + key + " />"));
            // Rename takes the new name from VALUEDATA.
            Assert.Equal("Rename registry key \"HKEY_CURRENT_USER\\Software\\Demo\" to \"New\"", Sentence("<AMREGISTRY ACTIVITY=\"rename_key\" " + key + " VALUEDATA=\"New\" />"));
            Assert.Equal("Read value \"Size\" of key \"HKEY_CURRENT_USER\\Software\\Demo\" into variable \"s\"", Sentence("<AMREGISTRY ACTIVITY=\"read_value\" " + key + " VALUE=\"Size\" RESULTVARIABLE=\"s\" />"));
            // No VALUE means the key's default value.
            Assert.Equal("Read the default value of key \"HKEY_CURRENT_USER\\Software\\Demo\" into variable \"s\"", Sentence("<AMREGISTRY ACTIVITY=\"read_value\" " + key + " RESULTVARIABLE=\"s\" />"));
            Assert.Equal("Get the values of key \"HKEY_CURRENT_USER\\Software\\Demo\" into dataset \"d\"", Sentence("<AMREGISTRY ACTIVITY=\"get_value\" " + key + " RESULTDATASET=\"d\" />"));
            Assert.Equal("Loop over the values of key \"HKEY_CURRENT_USER\\Software\\Demo\" into dataset \"d\"", Sentence("<AMLOOP ACTIVITY=\"values\" " + key + " RESULTDATASET=\"d\" />"));
            // TYPE dword prints as DWORD; without TYPE, the next case writes as string.
            Assert.Equal("Write \"10\" to value \"Size\" of key \"HKEY_CURRENT_USER\\Software\\Demo\" as DWORD", Sentence("<AMREGISTRY ACTIVITY=\"write_value\" " + key + " VALUE=\"Size\" VALUEDATA=\"10\" TYPE=\"dword\" />"));
            Assert.Equal("Write \"x\" to the default value of key \"HKEY_CURRENT_USER\\Software\\Demo\" as string", Sentence("<AMREGISTRY ACTIVITY=\"write_value\" " + key + " VALUEDATA=\"x\" />"));
            Assert.Equal("Delete value \"Size\" of key \"HKEY_CURRENT_USER\\Software\\Demo\"", Sentence("<AMREGISTRY ACTIVITY=\"delete_value\" " + key + " VALUE=\"Size\" />"));
            Assert.Equal("Delete the default value of key \"HKEY_CURRENT_USER\\Software\\Demo\"", Sentence("<AMREGISTRY ACTIVITY=\"delete_value\" " + key + " />"));
            Assert.Equal("Rename value \"Size\" of key \"HKEY_CURRENT_USER\\Software\\Demo\" to \"Len\"", Sentence("<AMREGISTRY ACTIVITY=\"rename_value\" " + key + " VALUE=\"Size\" VALUEDATA=\"Len\" />"));
        }

        [Fact]
        public void Run()
        {
            // By default the step waits for the program to be ready for input; WAITFOREND=YES
            // switches to waiting for it to end.
            Assert.Equal("Run \"tool -x\" and wait until it is ready for input", Sentence("<AMRUN FILE=\"tool -x\" />"));
            Assert.Equal("Run \"tool\" and wait for it to end", Sentence("<AMRUN FILE=\"tool\" WAITFOREND=\"YES\" />"));
            // ASEXPLORER=YES turns the sentence into opening a document, and WAITFORINPUT=NO
            // leaves no wait clause.
            Assert.Equal("Open document \"a.txt\"", Sentence("<AMRUN FILE=\"a.txt\" ASEXPLORER=\"YES\" WAITFORINPUT=\"NO\" />"));
        }

        [Fact]
        public void Services()
        {
            Assert.Equal("Start service \"spool\"", Sentence("<AMSERVICES SERVICE=\"spool\" />"));
            // REMOTEUSERNAME does not show in the sentence; STOPIFMASTER=YES adds the dependents
            // clause.
            Assert.Equal("Stop service \"spool\" on computer \"srv\", stopping the services that depend on it first",
                Sentence("<AMSERVICES ACTIVITY=\"stop\" SERVICE=\"spool\" STOPIFMASTER=\"YES\" REMOTEMACHINE=\"srv\" REMOTEUSERNAME=\"admin\" />"));
            Assert.Equal("Pause service \"spool\"", Sentence("<AMSERVICES ACTIVITY=\"pause\" SERVICE=\"spool\" />"));
            Assert.Equal("Resume service \"spool\"", Sentence("<AMSERVICES ACTIVITY=\"resume\" SERVICE=\"spool\" />"));
            Assert.Equal("Get the state of service \"spool\" into variable \"s\"", Sentence("<AMSERVICES ACTIVITY=\"state\" SERVICE=\"spool\" RESULTVARIABLE=\"s\" />"));
            Assert.Equal("List the services into dataset \"d\", including drivers", Sentence("<AMSERVICES ACTIVITY=\"list\" RESULTDATASET=\"d\" INCLUDEDRIVERS=\"YES\" />"));
            // Install names the service by DISPLAYNAME; uninstall below uses SERVICENAME instead
            // of SERVICE.
            Assert.Equal("Install service \"Demo\" from \"/usr/bin/demo\"", Sentence("<AMSERVICES ACTIVITY=\"install\" DISPLAYNAME=\"Demo\" EXECUTABLE=\"/usr/bin/demo\" />"));
            Assert.Equal("Uninstall service \"spool\"", Sentence("<AMSERVICES ACTIVITY=\"uninstall\" SERVICENAME=\"spool\" />"));
        }

        [Fact]
        public void Timer()
        {
            Assert.Equal("Start the timer", Sentence("<AMTIMER />"));
            Assert.Equal("Stop the timer", Sentence("<AMTIMER ACTIVITY=\"stop\" />"));
            // SCALE is shown capitalized, so seconds becomes Seconds.
            Assert.Equal("Read the timer into variable \"t\" in Seconds", Sentence("<AMTIMER ACTIVITY=\"read\" RESULTVARIABLE=\"t\" SCALE=\"seconds\" />"));
        }
    }
}
