using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using NUnit.Framework;

namespace DorneRix.Aikin.AikinInstaller.Tests
{
    /// <summary>
    /// One run of AikinSetup's Program.Main in a child process of this assembly, with its own
    /// Documents and HKCU (HOME), HKLM (MONO_REGISTRY_PATH), temp and current folder, and the
    /// stand-ins of stubs/ as msiexec.exe and cmd.exe.
    /// </summary>
    class SetupRun : IDisposable
    {
        static readonly string Here = Path.GetDirectoryName(typeof(SetupRun).Assembly.Location);
        public readonly string Root = Path.Combine(Path.GetTempPath(), "aikin-test-" + Guid.NewGuid().ToString("N"));
        public readonly ProcessStartInfo Start;
        readonly List<Process> started = new List<Process>();
        TcpListener silentServer;

        /// <summary>
        /// One line per form that showed, then "left: key" for each registry key given to Run
        /// that is still there, then what the child wrote to its error output.
        /// </summary>
        public string Output;

        public SetupRun()
        {
            string stubs = Path.GetFullPath(Path.Combine(Here, "..", "..", "..", "..", "..", "stubs"));
            Directory.CreateDirectory(Path.Combine(Root, "hklm"));
            Directory.CreateDirectory(Path.Combine(Root, "tmp"));
            Directory.CreateDirectory(Home);
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.Copy(Path.Combine(Here, "SetupFiles", "InstallSettings.inf"), SettingsFile);
            // Setup starts msiexec in the current folder written with a trailing backslash, which
            // Mono does not map for a working directory.
            Process.Start(new ProcessStartInfo("/bin/ln", "-s work 'work\\'") { UseShellExecute = false, WorkingDirectory = Root }).WaitForExit();

            Start = new ProcessStartInfo("mono") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.Combine(Root, "work") };
            Start.EnvironmentVariables["HOME"] = Home;
            Start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Root, "hklm");
            Start.EnvironmentVariables["TMPDIR"] = Path.Combine(Root, "tmp");
            Start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Start.EnvironmentVariables["SystemDrive"] = stubs;
            Start.EnvironmentVariables["PATH"] = stubs + ":" + Environment.GetEnvironmentVariable("PATH");
            Start.EnvironmentVariables["STUB_LOG"] = Path.Combine(Root, "stubs.log");
        }

        public string Home => Path.Combine(Root, "home");
        public string DataPath => Path.Combine(Home, "AikinData");
        public string DbFile => DbFileIn(Home);
        public string SettingsFile => Path.Combine(Root, "work", "SetupFiles", "InstallSettings.inf");

        public string StubLog => File.Exists(Path.Combine(Root, "stubs.log")) ? File.ReadAllText(Path.Combine(Root, "stubs.log")) : "";

        /// <summary>
        /// The stub log once it holds the text, or after ten seconds: setup does not wait for
        /// msiexec /i.
        /// </summary>
        public string StubLogWith(string text)
        {
            for (int i = 0; i < 100 && !StubLog.Contains(text); i++)
                Thread.Sleep(100);
            return StubLog;
        }

        /// <summary>
        /// Runs setup with registry values given as "HKLM\key|name|value" (or HKCU), and button
        /// texts to click, in order, as the forms that carry them show.
        /// </summary>
        public void Run(params string[] args)
        {
            Start.Arguments = string.Join(" ", new[] { typeof(SetupRun).Assembly.Location }.Concat(args).Select(a => "\"" + a + "\""));
            using (Process child = Process.Start(Start))
            {
                Task<string> output = child.StandardOutput.ReadToEndAsync();
                Task<string> errors = child.StandardError.ReadToEndAsync();
                if (!child.WaitForExit(60000))
                {
                    child.Kill();
                    Assert.Fail("Setup did not end. It showed:\n" + output.Result);
                }
                Output = output.Result + errors.Result;
            }
        }

        /// <summary>
        /// Serves stubs/PrereqSetup under the file names of stubs/DownloadAddresses.config, or,
        /// with answer false, takes requests on its port and never answers them.
        /// </summary>
        public void ServeInstallers(bool answer)
        {
            List<Uri> urls = XDocument.Load(Path.Combine(Here, "DownloadAddresses.config")).Root.Elements("add").Select(e => new Uri((string)e.Attribute("value"))).ToList();
            if (!answer)
            {
                silentServer = new TcpListener(IPAddress.Loopback, urls[0].Port);
                silentServer.Start();
                return;
            }
            string www = Directory.CreateDirectory(Path.Combine(Root, "www")).FullName;
            foreach (Uri url in urls)
                File.Copy(Path.Combine(Here, "PrereqSetup.exe"), Path.Combine(www, url.Segments.Last()));
            StartProcess("python3", "-m http.server " + urls[0].Port + " --bind 127.0.0.1 --directory " + www);
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", urls[0].Port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Starts a process that ends with this run.
        /// </summary>
        public void StartProcess(string fileName, string arguments)
        {
            started.Add(Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false, RedirectStandardError = true }));
        }

        public void Dispose()
        {
            foreach (Process process in started)
                process.Kill();
            silentServer?.Stop();
            Directory.Delete(Root, true);
        }

        static string DbFileIn(string documents)
        {
            return Path.Combine(documents, "AikinData", "AikinDb_" + Environment.UserName + "Obj.dat");
        }

        /// <summary>
        /// Writes a database info file: a bool, the user, and the version unless it is null.
        /// </summary>
        public static void WriteDb(string file, string version)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write)))
            {
                writer.Write(false);
                writer.Write(Environment.UserName);
                if (version != null)
                    writer.Write(version);
            }
        }

        /// <summary>
        /// The child: runs AikinSetup.exe, with its own settings, in a domain where a Child has
        /// set the registry values and answers the forms.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = Here, ConfigurationFile = Path.Combine(Here, "AikinSetup.exe.config") };
            AppDomain domain = AppDomain.CreateDomain("AikinSetup", null, setup);
            Child child = (Child)domain.CreateInstanceAndUnwrap(typeof(Child).Assembly.FullName, typeof(Child).FullName);
            child.Prepare(args);
            domain.ExecuteAssembly(Path.Combine(Here, "AikinSetup.exe"));
            child.ReportLeft();
        }

        class Child : MarshalByRefObject
        {
            string[] values;

            /// <summary>
            /// "busy-gate" makes the database info file a pipe that another process feeds only
            /// once the first form, the busy notice, has shown, so that setup waits for it.
            /// </summary>
            public void Prepare(string[] args)
            {
                values = args.Where(a => a.Contains("|")).ToArray();
                foreach (string value in values)
                {
                    string[] parts = value.Split(new[] { '|' }, 3);
                    using (RegistryKey key = Key(parts[0], true))
                        key.SetValue(parts[1], int.TryParse(parts[2], out int number) ? (object)number : parts[2]);
                }

                ProcessStartInfo feed = null;
                if (args.Contains("busy-gate"))
                {
                    string gate = DbFileIn(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    string record = Path.GetTempFileName();
                    WriteDb(record, "1.0");
                    Directory.CreateDirectory(Path.GetDirectoryName(gate));
                    Process.Start("mkfifo", gate).WaitForExit();
                    feed = new ProcessStartInfo("cp", record + " " + gate) { UseShellExecute = false };
                }
                Queue<string> answers = new Queue<string>(args.Where(a => !a.Contains("|") && a != "busy-gate"));
                new Thread(() => Answer(answers, feed)) { IsBackground = true }.Start();
            }

            public void ReportLeft()
            {
                foreach (string path in values.Select(v => v.Split('|')[0]))
                    using (RegistryKey key = Key(path, false))
                        if (key != null)
                            Console.WriteLine("left: " + path);
            }
        }

        static RegistryKey Key(string path, bool create)
        {
            RegistryKey root = path.StartsWith("HKLM") ? Registry.LocalMachine : Registry.CurrentUser;
            return create ? root.CreateSubKey(path.Substring(5)) : root.OpenSubKey(path.Substring(5));
        }

        /// <summary>
        /// Prints each form as it shows and clicks the button whose text is the next answer, or OK
        /// on a modal form that has no such button.
        /// </summary>
        static void Answer(Queue<string> answers, ProcessStartInfo feed)
        {
            HashSet<Form> shown = new HashSet<Form>();
            while (true)
            {
                Thread.Sleep(100);
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                shown.IntersectWith(forms);
                foreach (Form form in forms.Where(shown.Add))
                {
                    List<Control> controls = All(form).ToList();
                    FieldInfo messageBoxText = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Console.WriteLine(form.Text + ": " + messageBoxText?.GetValue(form) + string.Join(" | ", controls.Select(c => c.Text)));
                    if (feed != null)
                    {
                        Process.Start(feed);
                        feed = null;
                    }

                    List<Button> buttons = controls.OfType<Button>().Where(b => b.Visible).ToList();
                    Button button = buttons.FirstOrDefault(b => answers.Count > 0 && b.Text.Replace("&", "") == answers.Peek());
                    if (button != null)
                        answers.Dequeue();
                    else if (form.Modal)
                        button = buttons.FirstOrDefault(b => b.Text == "OK");
                    if (button != null)
                        form.BeginInvoke((MethodInvoker)button.PerformClick);
                }
            }
        }

        static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
