/*
 * Tracks one external player process and answers process questions for the host. AcquireProcess
 * attaches to a process by id and subscribes to its exit, so State goes from Started to Closed;
 * StartApp marks Starting, and Terminate resets to None before killing.
 * TestForMultipleInstancesRestriction searches running processes named by the overridable
 * AppProcessName for a command-line argument. WakeUpHost posts a message to the current process's
 * main window. Subclasses supply the process name and the instance policy, and can launch through
 * StartNewProcess.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;

namespace DynamoPlayer
{
    /// <summary>
    /// Manages the life cycle of player associated processes
    /// </summary>
    public class PlayerAppProcess
    {
        public enum AppState
        {
            None,
            Starting,
            Started,
            Closed
        }

        private Process _playerProcess = null;

        public int Port { get; set; }

        public AppState State { get; private set; }

        public PlayerAppProcess()
        {
            State = AppState.None;
        }

        public static void WakeUpHost()
        {
            Process p = Process.GetCurrentProcess();
            // Stays false when there is no window handle or posting throws, so either case ends in
            // the logged error below.
            bool hostWakeup = false;
            if (!p.HasExited)
            {
                try
                {
                    //Extract the main window handle from the host play tool
                    IntPtr main = p.MainWindowHandle;
                    // A zero handle means the process has no main window, and the message, id 0
                    // with zero parameters, is then not posted.
                    if(main.ToInt64() != 0)
                        hostWakeup = PostMessage(main, 0x0000, 0, 0);
                }
                catch
                {
                    
                }
            }
            if (!hostWakeup)
            {
                DynamoPlayerLogger.Default?.LogError("Wake up host failed.");
            }
        }

        /// <summary>
        /// Process.GetProcessById throws ArgumentException when no process has this id.
        /// </summary>
        public void AcquireProcess(int pid)
        {
            _playerProcess = Process.GetProcessById(pid);

            if (_playerProcess != null)
            {
                State = AppState.Started;
                // Exited is raised only with EnableRaisingEvents set; it sets State to Closed.
                _playerProcess.EnableRaisingEvents = true;
                _playerProcess.Exited += OnPlayerAppProcessExited;
            }
            else
            {
                State = AppState.None;
            }
        }


        public void Terminate()
        {
            if (_playerProcess != null)
            {
                // State is reset before the kill; the Exited handler hooked in AcquireProcess can
                // then still move it to Closed.
                State = AppState.None;
                _playerProcess.Kill();
            }
        }

        public bool TestForMultipleInstancesRestriction(string commandLineArg)
        {
            // Returns true, meaning a launch may go ahead, when multiple instances are allowed or
            // no process name is configured.
            if (MultipleInstancesAllowed() || string.IsNullOrEmpty(AppProcessName()))
            {
                return true;
            }

            Process[] processes = Process.GetProcessesByName(AppProcessName());

            foreach (var p in processes)
            {
                // WMI query for the full command line of each same-named process, keyed by its
                // process id.
                var searchQuery = $"select CommandLine from Win32_Process where ProcessId='{p.Id}'";

                var searcher = new ManagementObjectSearcher(searchQuery);

                var cmdList = string.Empty;
                try
                {
                    foreach (var process in searcher.Get())
                    {
                        cmdList += process["CommandLine"]?.ToString();
                    }
                }
                catch (Exception)
                {
                    DynamoPlayerLogger.Default?.LogError("Failed to retrieve command line for '"+ AppProcessName()+ "' process");
                    continue; //skip this process if can't retrieve cmd line
                }

                // Case-insensitive substring test: any process whose command line contains the
                // argument blocks a new instance, so an argument "-x" also matches "-xy".
                if (cmdList.ToLower().Contains(commandLineArg.ToLower()))
                {
                    return false;
                }
            }
            return true;
        }

        //Start the offline process as a parent process in order to escape the built job process termination
        protected static void StartNewProcess(string appName, string startOptions)
        {
            //Start a new process with "/C" argument to avoid parent process termination
            Process.Start(new ProcessStartInfo
            {
                FileName = "cmd",
                Arguments = "/C start \"\" \"" + appName + "\" " + startOptions,
                CreateNoWindow = true
            });
        }

        /// <summary>
        /// The base logs an error and returns an empty name, which makes
        /// TestForMultipleInstancesRestriction allow the launch without searching.
        /// </summary>
        protected virtual string AppProcessName()
        {
            DynamoPlayerLogger.Default?.LogError("AppProcessName not configured");
            return string.Empty;
        }

        /// <summary>
        /// The default policy allows several instances, so the restriction test passes without
        /// looking at running processes.
        /// </summary>
        protected virtual bool MultipleInstancesAllowed()
        {
            return true;
        }

        /// <summary>
        /// Overrides that skip the base call leave State unchanged when the process exits.
        /// </summary>
        protected virtual void OnPlayerAppProcessExited(object sender, EventArgs e)
        {
            State = AppState.Closed;
        }

        /// <summary>
        /// Only records the Starting state; launching is left to the caller, for example through
        /// StartNewProcess.
        /// </summary>
        protected void StartApp()
        {
            State = AppState.Starting;
        }

        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, int wParam, int lParam);
    }
}
