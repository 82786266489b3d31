/*
 * Appends entries to one log file per day in a log folder under the process's current directory.
 * Every overload ends in the four-argument instance method, and the static overload builds a new
 * instance to call it. Each entry is a header line, the message, and a blank line. Any exception,
 * such as a missing log folder, is swallowed, so callers never see logging failures.
 */
using System;
using System.IO;

namespace RalvoRix.CA03
{
    public interface ILogServiceBase
    {
        void WriteLog(string message);
    }

    public enum LogInfoLevel
    {
        /// <summary>
        /// 错误
        /// </summary>
        Error = 1,
        /// <summary>
        /// 信息
        /// </summary>
        Message = 2
    }

    /// <summary>
    /// 日志记录
    /// </summary>
    public class CoreWriteLogFileBase : ILogServiceBase
    {
        /// <summary>
        /// Static, so one lock covers all instances; writes through separate instances, including
        /// the static overload's temporary ones, still run one at a time.
        /// </summary>
        private static object lockObj = new object();

        public CoreWriteLogFileBase() { }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="message"></param>
        public void WriteLog(string message)
        {
            this.WriteLog(message, LogInfoLevel.Message, "", "");
        }

        public void WriteLog(string message, LogInfoLevel level)
        {
            this.WriteLog(message, level, "", "");
        }

        public void WriteLog(string message, string UserID, string codeInfo)
        {
            this.WriteLog(message, LogInfoLevel.Message, UserID, codeInfo);
        }

        public void WriteLog(string message, LogInfoLevel level, string UserID, string codeInfo)
        {
            lock (lockObj)
            {
                try
                {
                    // The yyyyMMdd date makes the name change at local midnight, and the path
                    // follows the current directory, which can change at runtime.
                    string logFile = System.Environment.CurrentDirectory + "/log/" + System.DateTime.Now.ToString("yyyyMMdd") + "_StyleLoadlog.log";

                    FileInfo log = new FileInfo(logFile);

                    StreamWriter sw = null;
                    try
                    {
                        if (log.Exists)
                        {
                            sw = log.AppendText();
                        }
                        else
                        {
                            sw = log.CreateText();
                        }

                        string levelTxt = "";
                        if (level == LogInfoLevel.Error)
                        {
                            levelTxt = ">>>  Error  <<<";
                        }
                        else
                        {
                            levelTxt = ">>>  Message  <<<";
                        }

                        // The header's timestamp uses the culture-dependent default format and a
                        // second read of Now, so near midnight it can differ from the file's date.
                        string logFlag = ">>>  " + System.DateTime.Now + "  <<<";//写标识符
                        logFlag += levelTxt;
                        // Only an exact empty string is skipped; a null UserID or codeInfo still
                        // adds an empty pair of markers.
                        if (UserID != "")
                        {
                            logFlag = logFlag + ">>>  " + UserID + "  <<<";
                        }
                        if (codeInfo != "")
                        {
                            logFlag = logFlag + ">>>  " + codeInfo + "  <<<";
                        }

                        sw.WriteLine(logFlag);//写标识符
                        sw.WriteLine(message);//写日志信息
                        sw.WriteLine();//写空行
                        sw.Flush();//清空缓冲区
                    }
                    finally
                    {
                        // sw stays null when opening the file threw, so there is nothing to close.
                        if (sw != null)
                        {
                            sw.Close();
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The level comes last here, unlike the instance overloads.
        /// </summary>
        public static void WriteLog(string message, string UserID, string codeInfo, LogInfoLevel level)
        {
            new CoreWriteLogFileBase().WriteLog(message, level, UserID, codeInfo);
        }
    }
}
