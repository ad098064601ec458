/*
 * Writes timestamped text to one FileLogger per file name and flushes those loggers from a
 * background task. The public LogText, LogicError and LogException entry points turn a PerfHolder
 * into an EnumStat, using a fallback when it is null, and then pass the text to LogTextPriv.
 * LogTextPriv picks a file name from the calling object, checks a per-name setting, adds a prefix
 * and hands the line to the cached logger. The Running flag is set by the constructor and keeps
 * the flush loop alive; SetMaintenanceMode clears it, and after that every write flushes straight
 * away. Most work is timed with StatServer.Start and Finish.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

// ReSharper disable EmptyGeneralCatchClause
// ReSharper disable InconsistentNaming
// ReSharper disable LocalizableElement
// ReSharper disable RedundantBoolCompare

namespace BridaTec
{
    public class LogWriter
    {
        /// <summary>
        /// Holds one FileLogger per file name and is shared by callers on any thread and by the
        /// background flush loop. The concurrent dictionary lets writers add loggers while
        /// FlushLoggers reads Values.
        /// </summary>
        private readonly ConcurrentDictionary<string, FileLogger> ListLoggers =
            new ConcurrentDictionary<string, FileLogger>();

        /// <summary>
        /// Set true by the constructor and false by SetMaintenanceMode. Once it is false, the flush
        /// loop ends and LogTextPriv flushes after every call.
        /// </summary>
        private bool Running;
        /// <summary>
        /// Cached text for GetVersionAssembly and GetProcessName, filled on first use.
        /// </summary>
        private string VersionAssembly;
        private string ProcessName;

        /// <summary>
        /// Each LogWriter instance starts its own flush task here, and that task runs until
        /// SetMaintenanceMode clears Running.
        /// </summary>
        public LogWriter()
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogWriter);

            Running = true;
            new Task(ProcessLoggersTask).Start();

            StatServer.Finish(perfHolder);
        }

        /// <summary>
        /// Stops the background loop, which ends after its current sleep, and flushes everything
        /// once. Later writes flush on their own because LogTextPriv checks Running.
        /// </summary>
        public void SetMaintenanceMode()
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_SetMaintenanceMode);

            Running = false;
            FlushLoggers();

            StatServer.Finish(perfHolder);
        }

        /// <summary>
        /// A null PerfHolder becomes LogWriter_PerfHolderNull through GetEnumStat. That value also
        /// becomes the file name when parObject is null.
        /// </summary>
        public void LogText(object parObject, PerfHolder parPerfHolder,
            string parText)
        {
            LogText(parObject, GetEnumStat(parPerfHolder), parText);
        }

        public void LogText(object parObject, EnumStat parEnumStat,
            string parText)
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogText);

            try
            {
                // An empty file addition means a non-string object writes to a file named after
                // its short type name alone.
                LogTextPriv(parObject, parEnumStat, parText, "");
            }
            catch (Exception e)
            {
                LogException(this, perfHolder, e);
            }
            finally
            {
                StatServer.Finish(perfHolder);
            }
        }

        /// <summary>
        /// For objects that are not strings, this writes to a file named
        /// '&lt;TypeName&gt;LogicError'. Unlike LogText, it has no catch of its own and depends on
        /// the one inside LogTextPriv.
        /// </summary>
        public void LogicError(object parObject, PerfHolder parPerfHolder,
            string parText)
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogicError);

            LogTextPriv(parObject, parPerfHolder, parText, "LogicError");

            StatServer.Finish(perfHolder);
        }

        /// <summary>
        /// Formats the exception, writes it to the '&lt;TypeName&gt;Exception' file and returns the
        /// formatted text so the caller can reuse it.
        /// </summary>
        public string LogException(object parObject, PerfHolder parPerfHolder,
            Exception parException, string parAdditionalText = "")
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogException);

            var text = LogException(
                parObject, GetEnumStat(parPerfHolder), parException, parAdditionalText);

            StatServer.Finish(perfHolder);
            return text;
        }

        /// <summary>
        /// Follows the same path and produces the same output as LogException; only the StatServer
        /// counter is different.
        /// </summary>
        public string LogConnectionException(object parObject, PerfHolder parPerfHolder,
            Exception parException, string parAdditionalText = "")
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogConnectionException);

            var text = LogException(
                parObject, GetEnumStat(parPerfHolder), parException, parAdditionalText);

            StatServer.Finish(perfHolder);
            return text;
        }

        private string LogException(object parObject, EnumStat parEnumStat,
            Exception parException, string parAdditionalText = "")
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogException);

            // If formatting throws, "NA" is what gets returned. If only the write fails, the
            // formatted text is still returned, and a short note is sent through LogText to the
            // same target.
            var text = "NA";
            try
            {
                text = GetExceptionInformation(parEnumStat, parException,
                    parAdditionalText);

                LogTextPriv(parObject, parEnumStat, text, "Exception");
            }
            catch (Exception e2)
            {
                LogText(parObject, parEnumStat,
                    "Exception in Exception in method LogException, error: " + e2.Message);
            }

            StatServer.Finish(perfHolder);
            return text;
        }

        /// <summary>
        /// Builds one report line holding UTC time, method, host and IPs from GetServer, caller
        /// type and the exception details, ending in a newline. It only returns the text and writes
        /// nothing. parAdditionalText must not be null because Trim is called on it, and
        /// parPerfHolder is printed through its ToString.
        /// </summary>
        public string GetDetailInfoException(PerfHolder parPerfHolder,
            Exception parException, object parObject, string parAdditionalText = "")
        {
            var perfHolder = StatServer.Start(EnumStat.Logging_GetDetailInfoException);

            var errorMessage = $"{DateTime.UtcNow.ToString(Const.DateTimeFormatForLogging)} " +
                               $"Method: {parPerfHolder}, " +
                               $"Server: {GetServer()}, " +
                               $"ClassName: {GetClassName(parObject)}, " +
                               $"AdditionalText: {parAdditionalText.Trim()}, " +
                               $"ErrorMessage: {GetExceptionMessage(parException)}, " +
                               $"TypeofException:{GetTypeofException(parException)}, " +
                               $"innerException:{GetInnerException(parException)}, " +
                               $"Source: {GetSource(parException)}, " +
                               $"StackTrace: {GetStackTrace(parException)}" +
                               $"{Environment.NewLine}";

            StatServer.Finish(perfHolder);
            return errorMessage;
        }

        public string GetClassName(object obj)
        {
            try
            {
                // Returns the full type name with its namespace, or "null" for a null object.
                return obj == null ? "null" : obj.GetType().FullName;
            }
            catch
            {
                return "ERROR retrieving ClassName";
            }
        }

        public string GetVersionAssembly()
        {
            // Name and version come from the assembly that contains LogWriter. They are read once
            // and then served from the cache.
            if (string.IsNullOrEmpty(VersionAssembly))
            {
                var asm = Assembly.GetExecutingAssembly();
                VersionAssembly = asm.GetName().Name + " " +
                                  asm.GetName().Version.ToString();
            }

            return VersionAssembly;
        }


        public string GetServer()
        {
            var stringBuilder = new StringBuilder();
            var hostName = Dns.GetHostName();

            stringBuilder.Append(hostName + " ");

            foreach (var ip in Dns.GetHostAddresses(hostName))
            {
                if ((ip.AddressFamily == AddressFamily.InterNetwork) &&
                    (!IPAddress.IsLoopback(ip)))
                {
                    stringBuilder.Append(ip.ToString() + " ");
                }
            }

            return stringBuilder.ToString();
        }

        internal string GetProcessName()
        {
            // The assignment inside the conditional fills the cache on the first call and returns
            // the value in the same expression.
            return string.IsNullOrEmpty(ProcessName)
                ? ProcessName = Process.GetCurrentProcess().ProcessName
                : ProcessName;
        }

        private EnumStat GetEnumStat(PerfHolder parPerfHolder)
        {
            var enumStat = EnumStat.LogWriter_PerfHolderNull;
            if (parPerfHolder != null)
            {
                enumStat = parPerfHolder.GetEnumStat();
            }

            return enumStat;
        }

        private void LogTextPriv(object parObject, PerfHolder parPerfHolder,
            string parText, string parFileAddition)
        {
            LogTextPriv(parObject, GetEnumStat(parPerfHolder), parText,
                parFileAddition);
        }

        private void LogTextPriv(object parObject, EnumStat parEnumStat,
            string parText, string parFileAddition)
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogText);

            try
            {
                // Null or empty text writes nothing, but the maintenance-mode flush below still
                // runs.
                if (!string.IsNullOrEmpty(parText))
                {
                    var fileName =
                        CalculateFileNameFromObject(
                            parObject, parEnumStat, parFileAddition);

                    // GeneralService.Settings is checked by file name with true as the second
                    // argument, so writing can be switched on or off per log file.
                    if (GeneralService.Settings.SettingEnabled(fileName, true))
                    {
                        // The line becomes '<sortable UTC time> <process> <assembly name and
                        // version> <text>'.
                        parText = $"{DateTime.UtcNow.ToString(Const.DateTimeFormatInTimeSortable)}" +
                                  $" {GetProcessName()}" + $" {GetVersionAssembly()} " +
                                  $"{parText}";

                        // A newline is added only when missing, so text that already ends in one
                        // is not doubled.
                        if (!parText.EndsWith(Environment.NewLine))
                        {
                            parText += Environment.NewLine;
                        }

                        LogFileLogger(fileName, parText);
                    }
                }

                // In maintenance mode no background loop flushes, so each call flushes every
                // logger itself.
                if (Running == false)
                {
                    FlushLoggers();
                }
            }
            catch (Exception e)
            {
                // Not logged through LogException, which writes through here again.
                Utils.HideError("Hiding error on error in Log, error: " + e.Message);
            }
            finally
            {
                StatServer.Finish(perfHolder);
            }
        }

        /// <summary>
        /// Produces "Exception in &lt;stat&gt;", optionally followed by the additional text and
        /// then message, type, inner exception, source and stack trace. A null exception gives only
        /// the prefix and the optional text. If a step throws, the partial text is kept and the
        /// error message is appended to it.
        /// </summary>
        private string GetExceptionInformation(EnumStat parEnumStat,
            Exception parException, string parAdditionalText = "")
        {
            var stringBuilder = new StringBuilder();

            try
            {
                stringBuilder.Append($"Exception in {parEnumStat}");

                if (!string.IsNullOrEmpty(parAdditionalText))
                {
                    stringBuilder.Append(", AdditionalText: " + parAdditionalText);
                }

                if (parException != null)
                {
                    stringBuilder.Append(", Message: " +
                                         GetExceptionMessage(parException));
                    stringBuilder.Append(", TypeofException: " +
                                         GetTypeofException(parException));
                    stringBuilder.Append(", InnerException: " +
                                         GetInnerException(parException));
                    stringBuilder.Append(", Source: " + GetSource(parException));
                    stringBuilder.Append(", StackTrace: " + GetStackTrace(parException));
                }
            }
            catch (Exception e2)
            {
                stringBuilder.Append("EXCEPTION GetExceptionInformation, error: " +
                                     e2.Message);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Looks at most two levels down. When both inner levels exist and have messages, the
        /// innermost message is appended; otherwise the first inner message is. For example, A
        /// wrapping B wrapping C gives "A, InnerException: C", and B is skipped. If the first inner
        /// message is empty, nothing is appended.
        /// </summary>
        private string GetExceptionMessage(Exception parException)
        {
            string text;

            try
            {
                text = parException.Message;
                if (parException.InnerException != null &&
                    !string.IsNullOrEmpty(parException.InnerException.Message))
                {
                    if (parException.InnerException.InnerException != null &&
                        !string.IsNullOrEmpty(
                            parException.InnerException.InnerException.Message))
                    {
                        text += ", InnerException: " +
                                parException.InnerException.InnerException.Message;
                    }
                    else
                    {
                        text += ", InnerException: " +
                                parException.InnerException.Message;
                    }
                }
            }
            catch (Exception e2)
            {
                text = "EXCEPTION GetExceptionMessage, error: " + e2.Message;
            }

            return text;
        }

        private string GetTypeofException(Exception parException)
        {
            try
            {
                return parException.GetType().FullName;
            }
            catch (Exception e)
            {
                return "EXCEPTION GetTypeofException, error: " + e.Message;
            }
        }

        /// <summary>
        /// Uses the inner exception's ToString, which holds its type, message and stack trace, or
        /// "NA" when there is none.
        /// </summary>
        private string GetInnerException(Exception parException)
        {
            var innerException = "NA";

            try
            {
                if ((parException != null) && (parException.InnerException != null))
                {
                    innerException = parException.InnerException.ToString();
                }
            }
            catch (Exception e2)
            {
                innerException = "EXCEPTION GetInnerException, error: " + e2.Message;
            }

            return innerException;
        }

        /// <summary>
        /// StackTrace and Source can be null for an exception that was never thrown, and callers
        /// then show empty text.
        /// </summary>
        private string GetStackTrace(Exception parException)
        {
            try
            {
                return parException.StackTrace;
            }
            catch (Exception e)
            {
                return "EXCEPTION GetStackTrace, error: " + e.Message;
            }
        }

        private string GetSource(Exception parException)
        {
            try
            {
                return parException.Source;
            }
            catch (Exception e)
            {
                return "EXCEPTION GetSource, error: " + e.Message;
            }
        }

        /// <summary>
        /// A string argument is used directly as the file name, without the addition. Any other
        /// object gives its short type name plus the addition, so a Parser instance with
        /// "Exception" gives "ParserException". A null object gives "&lt;stat&gt;ErrorLog".
        /// </summary>
        private string CalculateFileNameFromObject(object parObject,
            EnumStat parEnumStat, string parFileAddition)
        {
            var perfHolder =
                StatServer.Start(EnumStat.LogWriter_CalculateFileNameFromObject);

            var fileName = $"{parEnumStat}ErrorLog";

            try
            {
                if (parObject != null)
                {
                    var type = parObject.GetType();
                    if (type != null)
                    {
                        if (type.Name.Equals("String"))
                        {
                            fileName = (string)parObject;
                        }
                        else
                        {
                            fileName = parObject.GetType().Name + parFileAddition;
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                LogText(this, perfHolder,
                    "Exception in Exception in method CalculateFileNameFromObject, error: " +
                    e2.Message);
            }

            StatServer.Finish(perfHolder);
            return fileName;
        }

        /// <summary>
        /// TryGetValue avoids building a FileLogger on the common path. If two threads race,
        /// GetOrAdd returns whichever logger was stored first, and both threads write to it; the
        /// other new instance is dropped.
        /// </summary>
        private void LogFileLogger(string parName, string parText)
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_LogFileLogger);

            ListLoggers.TryGetValue(parName, out var fileLogger);
            if (fileLogger == null)
            {
                fileLogger = new FileLogger(parName, this);
                fileLogger = ListLoggers.GetOrAdd(parName, fileLogger);
            }

            fileLogger.LogText(parText);

            StatServer.Finish(perfHolder);
        }

        /// <summary>
        /// Sleeps one interval before the first flush, then flushes and sleeps in turn while
        /// Running is true. Errors from FlushLoggers are logged. Anything escaping the inner block,
        /// such as from the sleep or from that logging, is appended to a fixed text file. Failures
        /// there go to Utils.HideError, so the loop keeps going.
        /// </summary>
        private void ProcessLoggersTask()
        {
            Utils.Sleep("IntervalInMsProcessLoggersTask", Constants.DefaultIntervalInMsProcessLoggersTask);

            while (Running)
            {
                var perfHolder = StatServer.Start(EnumStat.LogWriter_ProcessLoggersTask);
                try
                {
                    try
                    {
                        FlushLoggers();
                    }
                    catch (Exception e)
                    {
                        LogException(this, perfHolder, e);
                    }
                    finally
                    {
                        StatServer.Finish(perfHolder);

                        Utils.Sleep("IntervalInMsProcessLoggersTask", Constants.DefaultIntervalInMsProcessLoggersTask);
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        File.AppendAllText(
                            @"C:\Temp\EXCEPTION_PROCESSLOGGERSTASK.TXT",
                            DateTime.UtcNow
                                .ToString(Const.DateTimeFormatForLogging) +
                            " Exception ProcessLoggersTask, error:" + e.Message +
                            Environment.NewLine);
                    }
                    catch (Exception e2)
                    {
                        Utils.HideError($"Hiding error on error in Log, error: " +
                                        e2.Message);
                    }
                }
            }
        }

        private void FlushLoggers()
        {
            var perfHolder = StatServer.Start(EnumStat.LogWriter_FlushLoggers);

            try
            {
                // Values returns a snapshot, so loggers added while this loop runs are flushed on
                // the next pass.
                foreach (var fileLogger in ListLoggers.Values)
                {
                    fileLogger?.Flush();
                }
            }
            catch (Exception e)
            {
                LogException(this, perfHolder, e);
            }
            finally
            {
                StatServer.Finish(perfHolder);
            }
        }
    }
}
