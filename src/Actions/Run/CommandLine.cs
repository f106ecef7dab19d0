/*
 * Splits a command line into an executable path and an argument string, which the constructor
 * stores in FilePath and Arguments. It first appends .exe, .bat and .com to the leading token and
 * searches PATH, the working directory and the App Paths registry keys. Failing that, it cuts the
 * line after the first .exe, .dll, .bat or .com that is followed by a space, a quote or the end.
 * When neither works and asDocument is false, GetDocumentCommandLine builds the registered open
 * command for the file and fills its placeholders with the document, and that result is split the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using BelveNex.Resources.Plugins.SystemPlugin;
using Microsoft.Win32;

namespace BelveNex.Plugins.SystemPlugin.Actions.Run
{
    public class CommandLine
    {
        /// <summary>
        /// Shell API that finds the program associated with a file and writes its path into
        /// lpResult. GetDocumentCommandLine treats a return of 32 or more as success.
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern IntPtr FindExecutable(string lpFile, string lpDirectory, StringBuilder lpResult);

        /// <summary>
        /// Trims, then drops one leading and one trailing double quote independently. "C:\a b.exe"
        /// becomes C:\a b.exe, "abc becomes abc, and a lone quote gives an empty string because
        /// Math.Max clamps the length at zero.
        /// </summary>
        private static string Unquote(string command)
        {
            command = command.Trim();
            int startIndex = 0;
            int length = command.Length;
            if (command.StartsWith("\""))
            {
                ++startIndex;
                --length;
            }
            if (command.EndsWith("\""))
                --length;
            return command.Substring(startIndex, Math.Max(0, length));
        }

        /// <summary>
        /// Reads the App Paths entry named after the command, first from the machine hive and then
        /// from the user hive. It returns the value only when it is a string naming an existing
        /// file. Errors are swallowed, so each hive falls through to the next and finally to null.
        /// </summary>
        private static string FindAppByRegistry(string commandLine, string workingDirectory)
        {
            string strKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\" + commandLine;
            try
            {
                string appPath;
                if ((appPath = Registry.LocalMachine.GetDefaultValue(strKey) as string) != null && File.Exists(appPath))
                    return appPath;
            }
            catch
            {
            }
            try
            {
                string appPath;
                if ((appPath = Registry.CurrentUser.GetDefaultValue(strKey) as string) != null && File.Exists(appPath))
                    return appPath;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// A rooted path is only checked for existence. A relative name is tried in each PATH
        /// directory in order and then in the working directory, so a PATH match wins over a file
        /// of the same name in the working directory. Entries that Path.Combine rejects are caught
        /// and skipped, and null means no match.
        /// </summary>
        private static string FindAppByPath(string commandLine, string workingDirectory)
        {
            if (Path.IsPathRooted(commandLine))
                return File.Exists(commandLine) ? commandLine : null;
            List<string> directories = new List<string>();
            directories.AddRange((Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            if (workingDirectory != null)
                directories.Add(workingDirectory);
            foreach (string directory in directories)
            {
                try
                {
                    string path = Path.Combine(directory, commandLine);
                    if (File.Exists(path))
                        return path;
                }
                catch
                {
                }
            }
            return null;
        }

        /// <summary>
        /// The file-system search runs first, so App Paths is consulted only when neither PATH nor
        /// the working directory has the file.
        /// </summary>
        private static string GetExecutablePath(string commandLine, string workingDirectory)
        {
            string appByPath;
            if ((appByPath = CommandLine.FindAppByPath(commandLine, workingDirectory)) != null)
                return appByPath;
            return CommandLine.FindAppByRegistry(commandLine, workingDirectory);
        }

        private static bool AnyParameters(string command)
        {
            // Matches %1 to %9 or %L, with L in either case, anywhere in the string.
            return Regex.IsMatch(command, "%[1-9L]", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Fills only the first placeholder found, scanning in the fixed order %1 to %9 then %L
        /// rather than by position, and returns at once, so callers loop for the rest. If both the
        /// placeholder and the parameter are quoted, the parameter's own quotes are stripped so
        /// they are not doubled. For example, x.exe "%1" with "a b" gives x.exe "a b".
        /// </summary>
        private static string ReplaceParameter(string command, string parameter)
        {
            command = command.Trim();
            parameter = parameter.Trim();
            string[] placeholders = new string[]
      {
        "%1",
        "%2",
        "%3",
        "%4",
        "%5",
        "%6",
        "%7",
        "%8",
        "%9",
        "%L"
      };
            foreach (string placeholder in placeholders)
            {
                int index;
                if ((index = command.IndexOf(placeholder, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                {
                    // With an empty parameter and a quoted placeholder, Remove(index - 1, 4) takes
                    // out the opening quote, the two placeholder characters and the closing quote
                    // together.
                    if (string.IsNullOrEmpty(parameter) && command.IndexOf("\"" + placeholder + "\"", StringComparison.InvariantCultureIgnoreCase) == index - 1)
                    {
                        command = command.Remove(index - 1, 4);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(parameter) && parameter.StartsWith("\"") && (parameter.EndsWith("\"") && command.IndexOf("\"" + placeholder + "\"", StringComparison.InvariantCultureIgnoreCase) == index - 1))
                            parameter = parameter.Substring(1, Math.Max(parameter.Length - 2, 0));
                        command = command.Remove(index, 2);
                        command = command.Insert(index, parameter);
                    }
                    return command;
                }
            }
            return command;
        }

        /// <summary>
        /// Web links use the open command registered for .html, found either directly under the
        /// extension or through its ProgID. Other documents look up their own extension the same
        /// two ways, and the shell's FindExecutable is the last resort. When all of these fail it
        /// throws CannotFindFile.
        /// </summary>
        private static string GetDocumentCommandLine(string document, string workingDirectory)
        {
            string openCommand = null;
            document = CommandLine.Unquote(document.Trim());
            if (document.StartsWith("http:") || document.StartsWith("https:"))
            {
                string command;
                string progId;
                if ((command = Registry.ClassesRoot.GetDefaultValue(@".html\shell\open\command") as string) != null)
                    openCommand = command;
                else if ((progId = Registry.ClassesRoot.GetDefaultValue(".html") as string) != null && (command = Registry.ClassesRoot.GetDefaultValue(progId + "\\shell\\open\\command") as string) != null)
                    openCommand = command;
            }
            if (openCommand == null)
            {
                string extension;
                try
                {
                    // GetExtension can throw on characters that are not allowed in paths, and such
                    // a document is treated as having no extension.
                    extension = Path.GetExtension(document);
                }
                catch
                {
                    extension = null;
                }
                if (!string.IsNullOrEmpty(extension))
                {
                    string command;
                    if ((command = Registry.ClassesRoot.GetDefaultValue(extension + "\\shell\\open\\command") as string) != null)
                    {
                        openCommand = command;
                    }
                    else
                    {
                        string progId;
                        if ((progId = Registry.ClassesRoot.GetDefaultValue(extension) as string) != null)
                        {
                            if ((command = Registry.ClassesRoot.GetDefaultValue(progId + "\\shell\\open\\command") as string) != null)
                                openCommand = command;
                        }
                    }
                }
            }
            if (openCommand == null)
            {
                StringBuilder lpResult = new StringBuilder(1024);
                // Success needs a return of 32 or more and a non-empty result in the buffer.
                if ((long)CommandLine.FindExecutable(document, workingDirectory, lpResult) >= 32L && lpResult.Length > 0)
                    openCommand = lpResult.ToString();
            }
            if (string.IsNullOrEmpty(openCommand))
                throw new ActivityException(RunError.CannotFindFile, R.ErrorRunCannotFindFile);
            // Environment variables in the registered command are expanded before switches and
            // placeholders are handled.
            string commandLine = Environment.ExpandEnvironmentVariables(openCommand);
            // When winword, msaccess or excel appears after the first character, the first /n,
            // /nostartup or /e switch respectively is cut from the command. The switch is matched
            // anywhere, case-insensitively.
            if (commandLine.IndexOf("winword", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                string option;
                int index;
                if ((index = commandLine.IndexOf(option = "/n", StringComparison.InvariantCultureIgnoreCase)) > -1)
                    commandLine = commandLine.Remove(index, option.Length);
            }
            if (commandLine.IndexOf("msaccess", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                string option;
                int index;
                if ((index = commandLine.IndexOf(option = "/nostartup", StringComparison.InvariantCultureIgnoreCase)) > -1)
                    commandLine = commandLine.Remove(index, option.Length);
            }
            if (commandLine.IndexOf("excel", StringComparison.InvariantCultureIgnoreCase) > 0)
            {
                string option;
                int index;
                if ((index = commandLine.IndexOf(option = "/e", StringComparison.InvariantCultureIgnoreCase)) > -1)
                    commandLine = commandLine.Remove(index, option.Length);
            }
            if (commandLine.IndexOf("hypertrm.exe", StringComparison.InvariantCultureIgnoreCase) == 0 && commandLine.IndexOf("\"") == 0 && commandLine.IndexOf(" ") > 0)
                commandLine = "\"" + commandLine + "\"";
            // Without placeholders the document is appended after a space. Otherwise it fills the
            // first placeholder, and each remaining one is filled with an empty string until none
            // remain, which also drops their surrounding quotes.
            if (!CommandLine.AnyParameters(commandLine))
            {
                commandLine = commandLine + " " + document;
            }
            else
            {
                commandLine = CommandLine.ReplaceParameter(commandLine, document);
                while (CommandLine.AnyParameters(commandLine))
                    commandLine = CommandLine.ReplaceParameter(commandLine, "");
            }
            return commandLine;
        }

        /// <summary>
        /// When asDocument is true, a line that cannot be resolved becomes the whole file path with
        /// null arguments. When it is false, the line goes through the document association lookup,
        /// which can throw CannotFindFile.
        /// </summary>
        public CommandLine(string commandLine, string workingDirectory, bool asDocument)
        {
            string filePath;
            string arguments;
            
            //try to look for .exe, .bat or .com in a fast and effective way.
            int ifrom = 0;
            int ito;
            // A quoted line takes the text up to the next quote as the token, and an unquoted one
            // the text up to the first space; a missing terminator makes the token run to the end.
            // For "C:\Tools\run" -v the token is C:\Tools\run and ito is the index of the closing
            // quote.
            if (commandLine.StartsWith("\""))
            {
                ifrom++;
                ito = commandLine.IndexOf("\"", ifrom);
                if (ito < 0) ito = commandLine.Length;
            }
            else
            {
                ito = commandLine.IndexOf(" ", ifrom);
                if (ito < 0) ito = commandLine.Length;
            }
            string token = commandLine.Substring(ifrom, ito - ifrom);

            string[] exts = new string[] { ".exe", ".bat", ".com" };
            string realpath=null;
            foreach (string ext in exts)
            {
                // An extension is always appended, so a token that already carries one is searched
                // with a second extension added. It reaches the pattern branch below unless such a
                // doubled name exists.
                if ((realpath = GetExecutablePath(token + ext, workingDirectory)) != null)
                {
                    break;
                }
            }
            if (realpath != null)
            {
                FilePath = realpath;
                // Arguments start one past the token's terminator, which skips the closing quote
                // or the separating space. Trim then removes the space left after a closing quote.
                Arguments = ito + 1 < commandLine.Length ? commandLine.Substring(ito + 1).Trim() : string.Empty;

            }else{

                // The match includes the space or quote after the extension, so the path slice may
                // end with one, and Unquote trims it and strips the quotes. For C:\My App\a.exe -x
                // the path is C:\My App\a.exe and the arguments are -x.
                Match match = Regex.Match(commandLine, "\\.((exe( |\"|$))|(dll( |\"|$))|(bat( |\"|$))|(com( |\"|$)))", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    filePath = CommandLine.Unquote(commandLine.Substring(0, match.Index + match.Length));
                    arguments = commandLine.Substring(match.Index + match.Length).Trim();
                    // A relative path is resolved through PATH, the working directory and App
                    // Paths, and is kept as given when none of them finds it.
                    if (!Path.IsPathRooted(filePath))
                    {
                        string executablePath;
                        if ((executablePath = CommandLine.GetExecutablePath(filePath, workingDirectory)) != null)
                            filePath = executablePath;
                    }
                }
                else
                {
                    ifrom = 0;
                    if (commandLine.StartsWith("\""))
                    {
                        ifrom++;
                        ito = commandLine.IndexOf("\"", ifrom);
                        if (ito < 0) ito = commandLine.Length;
                    }
                    else
                    {
                        ito = commandLine.IndexOf(" ", ifrom);
                        if (ito < 0) ito = commandLine.Length;
                    }
                    token = commandLine.Substring(ifrom, ito - ifrom);

                    realpath = null;
                    foreach (string ext in exts)
                    {
                        if ((realpath = GetExecutablePath(token + ext, workingDirectory)) != null)
                        {
                            break;
                        }
                    }
                    if (realpath != null)
                    {
                        FilePath = realpath;
                        Arguments = ito + 1 < commandLine.Length ? commandLine.Substring(ito + 1).Trim() : string.Empty;
                        return;
                    }
                    if (!asDocument)
                    {
                        string documentCommandLine = CommandLine.GetDocumentCommandLine(commandLine, workingDirectory);
                        // The registered command is split with the same extension pattern. A
                        // command without such an extension becomes the whole path with null
                        // arguments.
                        Match documentMatch = Regex.Match(documentCommandLine, "\\.((exe( |\"|$))|(dll( |\"|$))|(bat( |\"|$))|(com( |\"|$)))", RegexOptions.IgnoreCase);
                        if (documentMatch.Success)
                        {
                            filePath = CommandLine.Unquote(documentCommandLine.Substring(0, documentMatch.Index + documentMatch.Length));
                            arguments = documentCommandLine.Substring(documentMatch.Index + documentMatch.Length).Trim();
                        }
                        else
                        {
                            filePath = documentCommandLine;
                            arguments = null;
                        }
                    }
                    else
                    {
                        filePath = commandLine;
                        arguments = null;
                    }
                }
                FilePath = filePath;
                Arguments = arguments;
            }
        }

        public string FilePath
        {
            get;
            set;
        }

        public string Arguments
        {
            get;
            set;
        }

        /// <summary>
        /// Both values are wrapped in quotes, so a null Arguments shows as an empty quoted pair.
        /// </summary>
        public override string ToString()
        {
            return "\"" + this.FilePath + "\" \"" + this.Arguments + "\"";
        }
    }
}
