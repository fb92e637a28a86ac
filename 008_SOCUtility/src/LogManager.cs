/*
 * Writes a plain-text run log through System.Diagnostics.Trace, so every method shares the
 * process-wide Trace.Listeners collection. CreateTraceListner registers a DefaultTraceListener
 * that appends to a fixed file name in the user's temp folder, and it must run first for entries
 * to reach that file. StartLogging and EndLogging bracket a run with a timestamp, the OS version
 * and process memory figures. WriteMessage, ActionLog, WriteExceptionLog and WriteErrorLog add
 * entries in between. Every method except CreateTraceListner catches its own exceptions and writes
 * the message back through Trace rather than rethrowing.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

namespace SOCUtility
{
    /// <summary>
    /// The log manager class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LogManager
    {
        /// <summary>
        /// The log path
        /// </summary>
        private static readonly string Logfilepath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The process info type.
        /// </summary>
        private static readonly Process ProcessInfo = Process.GetCurrentProcess();

        /// <summary>
        /// The log file name
        /// </summary>
        private const string LogFileName = "M580ApplicationConverterLog.log";

        /// <summary>
        /// Creates the trace listner.
        /// </summary>
        public static void CreateTraceListner()
        {
            // Removes only the listener at index 0, which by default is the built-in
            // DefaultTraceListener; any other registered listeners stay and keep receiving every
            // entry written below.
            if (Trace.Listeners.Count > 0)
            {
                Trace.Listeners.RemoveAt(0);
            }

            // Create the log file if it doesn't exist.
            var localLogPath = Path.Combine(Path.GetTempPath(), LogFileName);
            // An existing file is kept and not truncated, so each run's output is appended after
            // earlier runs.
            if (!File.Exists(localLogPath))
            {
                // File.Create returns an open FileStream; closing it at once releases the handle
                // so the listener can open the file for appending later.
                File.Create(localLogPath).Close();
            }

            // With LogFileName set, this listener appends everything passed to Trace.WriteLine to
            // that file, as well as sending it to the debug output.
            var mlog = new DefaultTraceListener
            {
                LogFileName = localLogPath
            };

            // Calling this method a second time removes the listener at index 0 and adds another
            // at the end, so the count of file listeners depends on the order of registrations.
            Trace.Listeners.Add(mlog);
        }

        /// <summary>
        /// Starts the logging.
        /// </summary>
        public static void StartLogging()
        {
            try
            {
                // Takes a fresh Process object here, whereas EndLogging reuses the static
                // ProcessInfo captured when the class was first used.
                var pInfo = Process.GetCurrentProcess();

                Trace.WriteLine("\r\n NameoftheLogFile           " + LogFileName);
                // Prints the application base directory held in Logfilepath, which is a different
                // folder from the temp folder that CreateTraceListner passes to the listener.
                Trace.WriteLine("\r\n PathoftheLogFile           " + Logfilepath);
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n StructureoftheLogFile");
                Trace.WriteLine("\r\n==========================================================================");
                Trace.WriteLine("\r\n Version");
                // The parameterless ToString formats with the current culture, while the other
                // entries use the invariant culture, so this stamp can differ in layout from later
                // ones.
                Trace.WriteLine("\r\n Start                    " + DateTime.Now.ToString());
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n OS Version                 " + Environment.OSVersion);
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n Memory ");
                // Every figure uses integer division by 1024 and so truncates; for example,
                // 1,500,000 bytes is logged as 1464 KBytes.
                Trace.WriteLine("\r\n Virtual Memory                        : " + (pInfo.VirtualMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n MAX Virtual Memory                : " + (pInfo.PeakVirtualMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n PrivateMemory                        : " + (pInfo.PrivateMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n Virtual Memory Paging File            : " + (pInfo.PagedMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n MAXVirtualMemoryPagingFile    : " + (pInfo.PeakPagedMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n Pageable System Memory                : " + (pInfo.PagedSystemMemorySize64 / 1024) + " KBytes of Memory.");

                Trace.WriteLine("\r\n");
            }
            catch (Exception ex)
            {
                // This handler also writes through Trace, so a failure raised by a listener can
                // throw again here and leave the method.
                Trace.WriteLine("StartLogging thrown exception" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the message.
        /// </summary>
        /// <param name="strLogMessage">The string log message.</param>
        public static void WriteMessage(string strLogMessage)
        {
            try
            {
                // Each message takes one entry: a line break, an invariant-culture timestamp, " :
                // ", and then the text as given. A null message concatenates as empty.
                Trace.WriteLine("\r\n" + DateTime.Now.ToString(CultureInfo.InvariantCulture) + " : " + strLogMessage);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("WriteMessage thrown exception" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the exception log.
        /// </summary>
        /// <param name="exceptionMessage">The exception message.</param>
        public static void WriteExceptionLog(string exceptionMessage)
        {
            try
            {
                Trace.WriteLine("\r\n");
                // Entries from this method and from ActionLog and WriteErrorLog end with a dashed
                // separator, so blocks stay apart in the file.
                Trace.WriteLine("\r\n Log                 " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                Trace.WriteLine("\r\n Exception Handling");
                Trace.WriteLine("\r\n Exception");
                Trace.WriteLine("\r\n ExceptionTab " + exceptionMessage);
                Trace.WriteLine("\r\n---------------------------------------------------------------------------");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("WriteExceptionLog thrown exception " + ex.Message);
            }
        }

        /// <summary>
        /// Actions the log.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void ActionLog(string action)
        {
            try
            {
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n Log                 " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                // The action text is written as its own line with no prefix after the timestamp
                // line.
                Trace.WriteLine("\r\n" + action);
                Trace.WriteLine("\r\n---------------------------------------------------------------------------");
            }

            catch (Exception actionexception)
            {
                Trace.WriteLine("ActionLog thrown exception " + actionexception.Message);
            }
        }

        /// <summary>
        /// Writes the error log.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="exception">The exception.</param>
        public static void WriteErrorLog(string fileName, string methodName, Exception exception)
        {
            try
            {
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n Throw                " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                Trace.WriteLine("\r\n Error Handling");
                Trace.WriteLine("\r\n Error");

                // A null fileName or methodName concatenates as an empty string, so this line is
                // still written.
                Trace.WriteLine("\r\n File " + fileName + " Method Name " + methodName);

                // With a null exception, only the header and the file and method line are written,
                // followed by the separator.
                if (exception != null)
                {
                    Trace.WriteLine("\r\n Converter " + exception.Message);
                    // StackTrace is null for an exception that was never thrown, and in that case
                    // the line ends after "Error Level".
                    Trace.WriteLine("\r\n Error Level " + exception.StackTrace);
                }

                Trace.WriteLine("\r\n---------------------------------------------------------------------------");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("WriteErrorLog thrown exception " + ex.Message);
            }
        }

        /// <summary>
        /// Ends the logging.
        /// </summary>
        public static void EndLogging()
        {
            try
            {
                // The cached Process object may show values read at an earlier access, because
                // Process keeps its figures until Refresh is called.
                var pInfo = ProcessInfo;

                Trace.WriteLine("\r\n Version");
                Trace.WriteLine("\r\n STOP                      " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n OS Version                 " + Environment.OSVersion);
                Trace.WriteLine("\r\n");
                Trace.WriteLine("\r\n Info Memory");
                Trace.WriteLine("\r\n Info Memory ");
                Trace.WriteLine("\r\n Virtual Memory                        : " + (pInfo.VirtualMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n MAX Virtual Memory                : " + (pInfo.PeakVirtualMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n PrivateMemory                        : " + (pInfo.PrivateMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n VirtualMemoryPagingFile            : " + (pInfo.PagedMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n MAXVirtualMemoryPagingFile    : " + (pInfo.PeakPagedMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n PageableSystemMemory                : " + (pInfo.PagedSystemMemorySize64 / 1024) + " KBytes of Memory.");
                Trace.WriteLine("\r\n");
                // This closing line of equals signs matches the banner opened in StartLogging,
                // marking the end of one run in the file.
                Trace.WriteLine("==========================================================================");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("EndLogging thrown exception " + ex.Message);
            }
        }
    }
}
