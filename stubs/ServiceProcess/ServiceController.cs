// Stand-in for the Windows service manager under Mono: a service counts as Running while another
// process has an argument whose file name without extension is the service name.
using System;
using System.Diagnostics;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : System.ComponentModel.Component
    {
        private readonly string _name;
        private ServiceControllerStatus _status;

        public ServiceController(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The stub only ever gives Stopped or Running, and an unknown name gives Stopped, unlike
        /// .NET's ServiceController, which also reports pending and paused states and throws for a
        /// service that does not exist.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get
            {
                if (_status == 0)
                    Refresh();
                return _status;
            }
        }

        public void Refresh()
        {
            _status = ServiceControllerStatus.Stopped;
            string self = Process.GetCurrentProcess().Id.ToString();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                string pid = Path.GetFileName(dir);
                if (pid == self || !char.IsDigit(pid[0]))
                    continue;
                try
                {
                    foreach (string arg in File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0'))
                    {
                        if (arg.Length > 0 && string.Equals(Path.GetFileNameWithoutExtension(arg), _name, StringComparison.OrdinalIgnoreCase))
                        {
                            _status = ServiceControllerStatus.Running;
                            return;
                        }
                    }
                }
                catch (Exception)
                {
                    // The process ended while it was read.
                }
            }
        }
    }
}
