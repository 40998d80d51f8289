/*
 * Opens the manager window only when no other copy holds the named mutex. Otherwise it broadcasts
 * a registered window message so the running copy can react, then exits.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZENRATEC.AgentManager
{
    /// <summary>
    /// Registering the same string returns the same message number in every process, so the running
    /// copy can recognise WM_SHOWME.
    /// </summary>
    class NativeMethods
    {
        public const int HWND_BROADCAST = 0xffff;
        public static readonly int WM_SHOWME =
            NativeMethods.RegisterWindowMessage("WM_SHOWME");

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg,
                                              IntPtr wparam, IntPtr lparam);

        [DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
    }

    static class Program
    {
        // Mutex() will change if the each version of product is difference.
        private static Mutex mutex = new Mutex(true, "Snapshot Agent Manager.");

        [STAThread]
        static void Main()
        {
            // With a zero timeout, the first copy, which already owns the mutex, passes at once,
            // and a later copy fails at once instead of waiting.
            if (mutex.WaitOne(TimeSpan.Zero, true))
            {
                // 初始化 log4net
                string currentDirPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                // ConfigureAndWatch reloads the logging settings whenever log4net.config beside
                // the executable changes.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(currentDirPath + "\\" + "log4net.config"));

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new AgentManager());
                mutex.ReleaseMutex();
            }
            else
            {
                NativeMethods.PostMessage(
                    (IntPtr)NativeMethods.HWND_BROADCAST,
                    NativeMethods.WM_SHOWME,
                    IntPtr.Zero,
                    IntPtr.Zero);
            }
        }
    }
}
