using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENRATEC.Agent.Database;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENRATEC.AgentManager.Tests
{
    /// <summary>
    /// Marks the agents installed and starts the stand-ins (stubs/) the way the start command
    /// does: the QRemoteAPI service on this assembly's config, the NAS and the vCenter.
    /// </summary>
    public class StandIns : IDisposable
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public static readonly string Config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        public readonly StringBuilder Output = new StringBuilder();
        private readonly List<Process> _processes = new List<Process>();
        public Process QRemoteApi;

        public StandIns()
        {
            Process.Start(new ProcessStartInfo("bash", "stubs/host/setup.sh") { WorkingDirectory = Root, UseShellExecute = false }).WaitForExit();
            StartQRemoteApi();
            Start("stubs/nas/nas_standin.py", "ready");
            Start("stubs/vcenter/vcenter_standin.py", "listening");
        }

        /// <summary>
        /// Starts the QRemoteAPI stand-in on this assembly's config, also again after a test stopped it.
        /// </summary>
        public void StartQRemoteApi()
        {
            QRemoteApi = Start("stubs/QRemoteAPI/QRemoteAPI.py --config \"" + Config + "\"", "listening");
        }

        public Process Start(string arguments, string ready)
        {
            int from;
            lock (Output) from = Output.Length;
            var process = Process.Start(new ProcessStartInfo("python3", "-u " + arguments)
            {
                WorkingDirectory = Root, UseShellExecute = false, RedirectStandardOutput = true
            });
            process.OutputDataReceived += (s, e) => { lock (Output) Output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            _processes.Add(process);
            WaitFor(() => { lock (Output) return Output.ToString(from, Output.Length - from).Contains(ready); }, 20000);
            return process;
        }

        public string Printed()
        {
            lock (Output) return Output.ToString();
        }

        public void Dispose()
        {
            foreach (var process in _processes.Where(p => !p.HasExited))
                process.Kill();
        }

        private static string FindRoot(string dir)
        {
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static void WaitFor(Func<bool> until, int milliseconds = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    throw new TimeoutException();
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    [CollectionDefinition("Manager")]
    public class ManagerCollection : ICollectionFixture<StandIns>
    {
    }

    /// <summary>
    /// Reflection and modal-dialog helpers for driving the program's own forms.
    /// </summary>
    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object o, string name)
        {
            var field = o.GetType().GetField(name, Any);
            return (T)(field != null ? field.GetValue(o) : o.GetType().GetProperty(name, Any).GetValue(o));
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        public static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Presses Enter on a control as the message loop delivers it: key down, then its character.
        /// </summary>
        public static void PressEnter(Control control)
        {
            foreach (var message in new[] { Message.Create(control.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero), Message.Create(control.Handle, 0x102, (IntPtr)13, IntPtr.Zero) })
            {
                var m = message;
                if (!control.PreProcessMessage(ref m))
                    Call(control, "WndProc", m);
            }
        }

        /// <summary>
        /// Runs act on the first visible form of type T, from inside the modal loop that shows it.
        /// </summary>
        public static void OnOpen<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers every message box with answer until disposed, and keeps their texts.
        /// </summary>
        public sealed class MessageBoxes : IDisposable
        {
            public readonly List<string> Texts = new List<string>();
            private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 100 };

            public MessageBoxes(DialogResult answer = DialogResult.OK)
            {
                _timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Texts.Add(box.GetType().GetFields(Any).Where(f => f.FieldType == typeof(string))
                            .Select(f => (string)f.GetValue(box)).Where(t => t != null && t != box.Text).FirstOrDefault());
                        box.DialogResult = answer;
                    }
                };
                _timer.Start();
            }

            public void Dispose()
            {
                _timer.Dispose();
            }
        }

        /// <summary>
        /// Writes the NAS to a fresh database file and drops the loaded database, so the program
        /// reads the file as a new process would.
        /// </summary>
        public static AgentDatabase Database(params NasData[] nasList)
        {
            var field = typeof(AgentDatabase).GetField("_instance", Any);
            field.SetValue(null, null);
            var database = new AgentDatabase();
            database.NasDataList.AddRange(nasList);
            database.WriteToDatabase();
            field.SetValue(null, null);
            return AgentDatabase.GetInstance();
        }

        /// <summary>
        /// Drops the loaded database, so that the next read sees the file.
        /// </summary>
        public static AgentDatabase Reload()
        {
            typeof(AgentDatabase).GetField("_instance", Any).SetValue(null, null);
            return AgentDatabase.GetInstance();
        }

        public static NasData Nas(string ip, string serial, string password = "admin", bool ssl = false)
        {
            var nas = new NasData { SerialNumber = serial, NasId = serial, Username = "admin", Password = password, ForVss = true };
            nas.MasterNasPort.IPv4 = ip;
            nas.MasterNasPort.Port = ssl ? 443 : 8080;
            nas.MasterNasPort.ConnectionType = ssl ? NasPortConnectionType.SSL : NasPortConnectionType.HTTP;
            return nas;
        }

        /// <summary>
        /// Opens the main window as Program.Main does and waits for the service check, then stops
        /// the check unless asked: its Process.GetProcesses every 2 s, beside the tests' own
        /// processes, can crash Mono 6.8's process table.
        /// </summary>
        public static AgentManager Manager(bool keepServiceCheck = false)
        {
            var manager = new AgentManager();
            manager.Show();
            StandIns.WaitFor(() => manager.isQRemoteAPIRunning);
            Get<System.Windows.Forms.Timer>(manager, "timer_checkService").Enabled = keepServiceCheck;
            return manager;
        }
    }
}
