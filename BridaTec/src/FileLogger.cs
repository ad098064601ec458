/*
 * Collects log text in memory and appends it to a file under C:\Temp when Flush is called. LogText
 * and the swap in GetTextAndEmptyStorage both lock the buffer, so text logged on other threads
 * during a flush stays for the next flush. If the append fails, the text goes to a fallback
 * exception file instead.
 */
using System.Text;
using System.IO;
using System;
using System.Linq;
using System.Windows.Forms;

namespace BridaTec
{
    internal class FileLogger
    {
        private readonly string FileName;
        private readonly StringBuilder TextStorage;
        private readonly LogWriter LogWriter;

        internal FileLogger(string parFileName, LogWriter parLogWriter)
        {
            LogWriter = parLogWriter;
            // The process name is prefixed, so each process writes its own file. The buffer starts
            // with a header line carrying the time, process, version and file name.
            FileName = LogWriter.GetProcessName() + "_" + parFileName;
            TextStorage = new StringBuilder();
            TextStorage.AppendLine(DateTime.UtcNow.ToString(Const.DateTimeFormatInTimeSortable) + " " + LogWriter.GetProcessName() + " " + LogWriter.GetVersionAssembly() + ", Name File: " + FileName);
        }

        internal void LogText(string parText)
        {
            lock (TextStorage)
            {
                // No line break is added; the caller supplies its own.
                TextStorage.Append(parText);
            }
        }

        internal void Flush()
        {
            if (TextStorage.Length > 0)
            {
                string strText = "";
                PerfHolder oPerfHolder = StatServer.Start(EnumStat.FileLogger_Flush);
                try
                {
                    strText = GetTextAndEmptyStorage();
                    // The file is opened for append and shared for reading, so it grows across
                    // flushes and others can read it meanwhile. The text is written as UTF-16
                    // through Encoding.Unicode.
                    using (FileStream fs = new FileStream(@"C:\Temp\" + FileName + ".txt", FileMode.Append, FileAccess.Write, FileShare.Read))
                    using (StreamWriter writer = new StreamWriter(fs, Encoding.Unicode))
                    {
                        writer.Write(strText);
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // The buffer has already been emptied, so this line is the only place the
                        // failed text is kept.
                        File.AppendAllText(@"C:\Temp\EXCEPTION_FLUSH_FILELOGGER.TXT", DateTime.UtcNow.ToString(Const.DateTimeFormatForLogging) + " - FileName: " + FileName + ", Error:" + ex.Message + ", Text: " + strText + System.Environment.NewLine);
                    }
                    catch (Exception ex2)
                    {
                        Utils.HideError("Hiding error on error in Log, error: " + ex2.Message);
                    }
                }
                finally
                {
                    StatServer.Finish(oPerfHolder);
                }
            }
        }

        private string GetTextAndEmptyStorage()
        {
            string strText = null;
            lock (TextStorage)
            {
                strText = TextStorage.ToString();
                TextStorage.Clear();
            }
            return strText;
        }


    }




}
