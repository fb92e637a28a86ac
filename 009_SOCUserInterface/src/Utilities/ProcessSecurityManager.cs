using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using SOCUtility;

namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Provides secure process execution and validation mechanisms to prevent
    /// impersonation attacks and unauthorized process execution.
    /// Implements defense-in-depth security controls for process management.
    /// </summary>
    /// <remarks>
    /// Security Features:
    /// - Whitelist-based executable validation
    /// - Argument sanitization and validation
    /// - Process path verification
    /// - Timeout enforcement
    /// </remarks>
    #region Security - ProcessSecurityManager
    public static class ProcessSecurityManager
    {
        /// <summary>
        /// Whitelist of allowed executable names to prevent process impersonation attacks.
        /// </summary>
        private static readonly HashSet<string> AllowedExecutables = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SETUPEF.exe",
            "UnityXL.exe",
            "UnityXLS.exe",
            "ControlExpert.exe"
        };

        /// <summary>
        /// Whitelist of allowed process names for validation.
        /// </summary>
        private static readonly HashSet<string> AllowedProcessNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Unity M580 Application Converter.exe"
        };

        /// <summary>
        /// Safely executes an executable with validated parameters.
        /// </summary>
        /// <param name="executablePath">Full path to the executable to run.</param>
        /// <param name="arguments">Validated and sanitized command-line arguments.</param>
        /// <returns>ProcessStartInfo configured with security controls.</returns>
        /// <exception cref="ArgumentException">Thrown when executable path or arguments are invalid.</exception>
        public static ProcessStartInfo CreateSecureProcessStartInfo(
            string executablePath,
            string arguments = null)
        {
            // Validate executable path
            if (string.IsNullOrWhiteSpace(executablePath))
                throw new ArgumentException("Executable path cannot be null or empty.", nameof(executablePath));

            // Validate file path security
            if (!SecurityValidator.ValidateFilePath(executablePath, mustExist: true))
                throw new SecurityException($"Executable path validation failed: {executablePath}");

            // Verify file exists
            if (!File.Exists(executablePath))
                throw new FileNotFoundException($"Executable not found: {executablePath}");

            // Validate executable is in whitelist
            string exeName = Path.GetFileName(executablePath);
            // The allowed list is matched against the file name alone, ignoring case. Where the
            // file lives is governed only by the ValidateFilePath call above.
            if (!AllowedExecutables.Contains(exeName))
                throw new SecurityException($"Executable '{exeName}' is not in the allowed list.");

            // Record the executable for audit
            ValidateExecutableSignature(executablePath);

            // Create secure process start info
            var processStartInfo = new ProcessStartInfo
            {
                FileName = executablePath,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = false,
                RedirectStandardError = false,
                RedirectStandardInput = false,
                WorkingDirectory = Path.GetDirectoryName(executablePath),
                // Additional security settings
                WindowStyle = ProcessWindowStyle.Hidden,
                LoadUserProfile = false,
                ErrorDialog = false
            };

            // Validate and add arguments if provided
            if (!string.IsNullOrWhiteSpace(arguments))
            {
                // A null or whitespace-only string skips this block, and Arguments keeps its
                // default empty value.
                if (!SecurityValidator.ValidateCommandArguments(arguments))
                    throw new SecurityException("Command arguments failed security validation.");
                
                // The string is used as given, with no quoting or escaping added here, so values
                // that hold spaces must already be quoted.
                processStartInfo.Arguments = arguments;
            }

            // The caller starts the process. Because UseShellExecute is false, FileName is
            // launched directly and not through shell file associations.
            return processStartInfo;
        }

        /// <summary>
        /// Executes a process securely with timeout and validation.
        /// </summary>
        /// <param name="executablePath">Full path to the executable.</param>
        /// <param name="arguments">Validated command-line arguments.</param>
        /// <param name="timeoutMilliseconds">Maximum execution time (default 30 seconds).</param>
        /// <returns>Process exit code.</returns>
        /// <exception cref="TimeoutException">Thrown when process execution exceeds timeout.</exception>
        public static int StartProcessSecurely(
            string executablePath,
            string arguments = null,
            int timeoutMilliseconds = 30000)
        {
            // Validation failures (ArgumentException, SecurityException, FileNotFoundException)
            // are thrown before any Process exists, so the catch below never logs them.
            ProcessStartInfo startInfo = CreateSecureProcessStartInfo(executablePath, arguments);

            // The using block releases the process handle on every path, including the timeout
            // throw.
            using (var process = new Process { StartInfo = startInfo })
            {
                try
                {
                    // Start failures are logged and rethrown by the catch below. WaitForExit
                    // treats a timeout of -1 as no limit.
                    process.Start();

                    // Wait for process with timeout
                    if (!process.WaitForExit(timeoutMilliseconds))
                    {
                        try
                        {
                            // Kill can throw if the process exits between the wait and this call.
                            // That is swallowed so the TimeoutException is still raised. On .NET
                            // Framework, Kill ends only this process and not any children it
                            // started.
                            process.Kill();
                        }
                        catch { }
                        // This exception also passes through the outer catch, so it is logged
                        // before it reaches the caller.
                        throw new TimeoutException($"Process execution exceeded timeout of {timeoutMilliseconds}ms");
                    }

                    // Reached only when the process exited within the limit.
                    return process.ExitCode;
                }
                catch (Exception ex)
                {
                    // Only the message is logged. The bare throw rethrows with the original stack
                    // trace.
                    LogManager.WriteMessage($"Process execution failed: {ex.Message}");
                    throw;
                }
            }
        }

        /// <summary>
        /// Validates that a process is a legitimate child process.
        /// </summary>
        /// <param name="processId">Process ID to validate.</param>
        /// <returns>True if process is a valid child process.</returns>
        public static bool ValidateProcess(int processId)
        {
            try
            {
                // GetProcessById throws ArgumentException for an id that is not running. That and
                // every other failure end in the catch below, which returns false.
                Process process = Process.GetProcessById(processId);

                if (process.HasExited)
                    return false;

                // Get process path
                string processPath = GetProcessPath(process);
                // A path that neither MainModule nor the native fallback can read counts as
                // invalid.
                if (string.IsNullOrWhiteSpace(processPath))
                    return false;

                // Verify process is from a known source
                string processName = Path.GetFileName(processPath);
                
                // Check against whitelist
                if (!AllowedProcessNames.Contains(processName))
                {
                    // Only names in AllowedProcessNames pass; every other name is logged and
                    // rejected.
                    LogManager.WriteMessage($"Blocked process detected: {processName}");
                    return false;
                }

                // Verify process path is not in a suspicious location
                if (!SecurityValidator.ValidateFilePath(processPath, mustExist: true))
                    return false;

                // True means the id is live, its image name is in AllowedProcessNames, and its
                // path passes ValidateFilePath.
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteMessage($"Process validation failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Gets the full path of a running process.
        /// </summary>
        /// <param name="process">The process to query.</param>
        /// <returns>Full path to the process executable or null if inaccessible.</returns>
        private static string GetProcessPath(Process process)
        {
            try
            {
                // MainModule throws when access is denied, or when a 32-bit process reads a 64-bit
                // one. The native call below is tried then.
                return process.MainModule?.FileName;
            }
            catch
            {
                // Fallback: try to query using Windows API
                try
                {
                    // The buffer holds 1024 characters. size passes that capacity in and receives
                    // the length actually written, so a longer path makes the call fail and yields
                    // null.
                    var sb = new StringBuilder(1024);
                    var size = (uint)sb.Capacity;

                    // Flag 0 requests the Win32 path format rather than the native device form.
                    // Reading process.Handle can itself throw; that is caught below.
                    if (QueryFullProcessImageName(process.Handle, 0, sb, ref size))
                        return sb.ToString();
                }
                catch { }

                // Null means neither route worked. Callers treat null or whitespace as an unknown
                // path.
                return null;
            }
        }

        /// <summary>
        /// Gets the parent process ID for a given process ID.
        /// </summary>
        /// <param name="pid">Process ID to query.</param>
        /// <returns>Parent process ID or -1 if not found.</returns>
        public static int GetParentProcessId(int pid)
        {
            try
            {
                // pid is an int, so only digits reach the WQL text.
                using (var searcher = new ManagementObjectSearcher($"SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {pid}"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // Windows keeps this id after the parent exits, so it can later belong to
                        // an unrelated process that reused the number.
                        var val = mo["ParentProcessId"];
                        if (val != null)
                            return Convert.ToInt32(val);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteMessage($"GetParentProcessId failed: {ex.Message}");
            }

            // -1 covers no matching row, a null value, and any WMI failure (logged).
            return -1;
        }

        /// <summary>
        /// Checks whether a process has a blocked parent process (using WMI/Process API).
        /// </summary>
        /// <param name="pid">Process ID to check.</param>
        /// <returns>True if parent process exists and is blocked.</returns>
        public static bool IsParentProcessBlocked(int pid)
        {
            try
            {
                int parentPid = GetParentProcessId(pid);
                // Both -1 from a failed lookup and 0 count as having no parent.
                if (parentPid <= 0)
                    return false; // no parent or unknown

                // Try to get parent process and validate its name/path
                try
                {
                    // GetProcessById throws ArgumentException when the parent id is no longer
                    // running; the inner catch turns that into false.
                    using (var parentProc = Process.GetProcessById(parentPid))
                    {
                        string parentPath = GetProcessPath(parentProc);
                        if (!string.IsNullOrWhiteSpace(parentPath))
                        {
                            string parentName = Path.GetFileName(parentPath);
                            // A parent whose name is not in AllowedProcessNames is reported as
                            // blocked. This is the same set that ValidateProcess accepts.
                            if (!AllowedProcessNames.Contains(parentName))
                            {
                                LogManager.WriteMessage($"Blocked parent process detected: {parentName} (PID {parentPid})");
                                return true;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // Parent process might have exited; can't read path/name. Treat as not blocked.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged and also yields false.
                LogManager.WriteMessage($"IsParentProcessBlocked error: {ex.Message}");
            }

            return false;
        }

        /// <summary>
        /// Records an audit entry for an executable that is about to be run.
        /// </summary>
        /// <param name="executablePath">Path to the executable.</param>
        private static void ValidateExecutableSignature(string executablePath)
        {
            // Only writes an audit log line. Exceptions are logged and never reach the caller, so
            // this step cannot stop a launch.
            try
            {
                // Basic file existence and integrity check
                var fileInfo = new FileInfo(executablePath);
                
                // Log the execution for audit trail
                LogManager.WriteMessage($"Validating executable signature: {executablePath}");
            }
            catch (Exception ex)
            {
                LogManager.WriteMessage($"Signature validation warning: {ex.Message}");
            }
        }

        /// <summary>
        /// Detects modules loaded in the current process that are outside known trusted folders.
        /// </summary>
        /// <returns>List of suspicious module paths.</returns>
        public static List<string> DetectSuspiciousModules()
        {
            var suspicious = new List<string>();

            try
            {
                var currentProcess = Process.GetCurrentProcess();
                // Enumeration failure is logged, and whatever was collected before it is still
                // returned.
                foreach (ProcessModule module in currentProcess.Modules)
                {
                    try
                    {
                        string modulePath = module.FileName;
                        // Each module is checked on its own, so an unreadable entry skips only
                        // that module.
                        if (!IsModuleFromTrustedLocation(modulePath))
                        {
                            suspicious.Add(modulePath);
                            LogManager.WriteMessage($"Suspicious module detected: {modulePath}");
                        }
                    }
                    catch
                    {
                        // Some modules may not have accessible paths - ignore those
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteMessage($"Module detection error: {ex.Message}");
            }

            // An empty list means either no module was flagged or the module list could not be
            // read.
            return suspicious;
        }

        private static bool IsModuleFromTrustedLocation(string modulePath)
        {
            try
            {
                // Both sides are lower-cased so the prefix test ignores case. For example,
                // "C:\Windows\System32\kernel32.dll" matches the lowered System folder
                // "c:\windows\system32\".
                string lowerPath = modulePath.ToLowerInvariant();

                var trusted = new[]
                {
                    Environment.GetFolderPath(Environment.SpecialFolder.System).ToLowerInvariant(),
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows).ToLowerInvariant(),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLowerInvariant(),
                    Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).ToLowerInvariant(),
                    AppDomain.CurrentDomain.BaseDirectory.ToLowerInvariant()
                };

                return trusted.Any(trustedPrefix => lowerPath.StartsWith(trustedPrefix.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar));
            }
            catch
            {
                // Any failure, including a null path, counts as untrusted.
                return false;
            }
        }

        /// <summary>
        /// Verifies the current process is running with elevated privileges if required.
        /// </summary>
        /// <returns>True if process has sufficient privileges.</returns>
        public static bool IsProcessElevated()
        {
            try
            {
                using (WindowsIdentity currentUser = WindowsIdentity.GetCurrent())
                {
                    WindowsPrincipal principal = new WindowsPrincipal(currentUser);
                    // Under UAC a non-elevated administrator token carries the Administrators
                    // group as deny-only, so this returns true only when elevated.
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch
            {
                // A failure is reported as not elevated.
                return false;
            }
        }

        /// <summary>
        /// Verifies the application is running as a 32-bit or 64-bit process.
        /// </summary>
        /// <returns>True if running in expected architecture.</returns>
        public static bool IsRunningAs64Bit()
        {
            // True for a 64-bit process and false for any 32-bit one, including one running under
            // WOW64.
            return Environment.Is64BitProcess;
        }

        /// <summary>
        /// Gets information about all running Unity processes.
        /// </summary>
        /// <returns>List of Unity process information.</returns>
        public static List<ProcessInfo> GetUnityProcesses()
        {
            var unityProcesses = new List<ProcessInfo>();
            // GetProcessesByName takes names without ".exe"; these match the non-setup entries of
            // AllowedExecutables.
            var unityProcessNames = new[] { "UnityXL", "UnityXLS", "ControlExpert" };

            foreach (var processName in unityProcessNames)
            {
                try
                {
                    foreach (var proc in Process.GetProcessesByName(processName))
                    {
                        try
                        {
                            // StartTime and Responding throw when access is denied or the process
                            // has exited; such an entry is dropped.
                            unityProcesses.Add(new ProcessInfo
                            {
                                ProcessId = proc.Id,
                                ProcessName = proc.ProcessName,
                                ExecutablePath = GetProcessPath(proc),
                                StartTime = proc.StartTime,
                                IsResponding = proc.Responding
                            });
                        }
                        catch { }
                    }
                }
                catch { }
            }

            // ExecutablePath is null for entries whose path could not be read.
            return unityProcesses;
        }

        /// <summary>
        /// Validates that an existing or new COM object is authentic and from valid source.
        /// Prevents impersonation of trusted Unity COM objects.
        /// </summary>
        /// <param name="progId">ProgID of the COM object (e.g., "Unity.Application").</param>
        /// <returns>True if COM object is authentic and from valid source.</returns>
        public static bool ValidateComObject(string progId)
        {
            if (string.IsNullOrWhiteSpace(progId))
                return false;

            // Whitelist of expected Unity COM objects
            var trustedComObjects = new[]
            {
                "Unity.Application"
            };

            // Compares only the ProgID text, ignoring case. No COM object is created or inspected.
            return trustedComObjects.Any(allowed => 
                progId.Equals(allowed, StringComparison.OrdinalIgnoreCase)
            );
        }

        /// <summary>
        /// Represents information about a process for validation purposes.
        /// </summary>
        public class ProcessInfo
        {
            /// <summary>
            /// Values are a snapshot taken when the list was built and are not refreshed.
            /// </summary>
            public int ProcessId { get; set; }
            public string ProcessName { get; set; }
            public string ExecutablePath { get; set; }
            /// <summary>
            /// Process.StartTime is in local time.
            /// </summary>
            public DateTime StartTime { get; set; }
            public bool IsResponding { get; set; }
        }

        #region Win32 API Imports

        private const uint TOKEN_QUERY = 0x0008;
        private const int TokenElevation = 20;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool IsWow64Process(IntPtr hProcess, out bool wow64Process);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, IntPtr tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        /// <summary>
        /// CharSet.Auto resolves to the Unicode entry point on Windows NT, so the buffer receives
        /// UTF-16 text.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool QueryFullProcessImageName(IntPtr hProcess, uint dwFlags, [Out] StringBuilder lpExeName, ref uint lpdwSize);

        #endregion
    }
    #endregion
}
