/*
 * Two static loggers append timestamped lines to text files, one to log.txt and one to
 * log_convert.txt. Each static constructor runs once before the first WriteLine. It picks the path
 * from the OS major version, creates the folder and an empty file if absent, and empties a file
 * over 5 MB. WriteLine recomputes the same path, opens the file in append mode, writes one UTF-8
 * line and closes it, so no handle stays open between calls.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Logging
{
    public static class DefaultLog
    {
        static FileStream fs;
        static UTF8Encoding utf8;
        
        static DefaultLog()
        {
            utf8 = new UTF8Encoding();
            string logPath = "";

            // Major version 6 or later puts the log in a subfolder of the user's Personal folder;
            // earlier versions use the executable's startup folder.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                logPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ZENBELIO\log.txt";
            }
            else
            {
                logPath = Application.StartupPath + @"\log.txt";
            }
            if (!File.Exists(logPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                File.CreateText(logPath).Close();
            }
            else
            {
                FileInfo f = new FileInfo(logPath);
                // Checked only once per process: a 5,242,881-byte file is replaced by an empty
                // one, while one of exactly 5,242,880 bytes is kept and keeps growing until the
                // next start.
                if (f.Length > 5 * 1024 * 1024) //5MB max size on log
                {
                    File.Delete(logPath);
                    File.CreateText(logPath).Close();
                }
             }
        }

        public static void WriteLine(string message)
        {
            // Any exception, such as a locked file or a deleted folder, is caught and discarded,
            // so a failed write loses the message without telling the caller.
            try
            {
                string logPath = "";

                // Must match the path chosen in the static constructor, or lines land in a file
                // that was never size-checked.
                if (Environment.OSVersion.Version.Major >= 6)
                {
                    logPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ZENBELIO\log.txt";
                }
                else
                {
                    logPath = Application.StartupPath + @"\log.txt";
                }
                fs = new FileStream(logPath, FileMode.Append);
                // Local time in the current culture's short date and time formats, then " - ", the
                // message and CRLF.
                string str = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " - " + message + "\r\n"; ;
                fs.Write(utf8.GetBytes(str), 0, utf8.GetByteCount(str));
                fs.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    public static class ConvertLog
    {
        static FileStream fs;
        static UTF8Encoding utf8;

        /// <summary>
        /// Same path choice and 5 MB rule as DefaultLog, applied to log_convert.txt.
        /// </summary>
        static ConvertLog()
        {
            utf8 = new UTF8Encoding();
            string logPath = "";

            if (Environment.OSVersion.Version.Major >= 6)
            {
                logPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ZENBELIO\log_convert.txt";
            }
            else
            {
                logPath = Application.StartupPath + @"\log_convert.txt";
            }
            if (!File.Exists(logPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(logPath));
                File.CreateText(logPath).Close();
            }
            else
            {
                FileInfo f = new FileInfo(logPath);
                if (f.Length > 5 * 1024 * 1024) //5MB max size on log
                {
                    File.Delete(logPath);
                    File.CreateText(logPath).Close();
                }
            }
        }

        public static void WriteLine(string message)
        {
            try
            {
                string logPath = "";

                if (Environment.OSVersion.Version.Major >= 6)
                {
                    logPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\ZENBELIO\log_convert.txt";
                }
                else
                {
                    logPath = Application.StartupPath + @"\log_convert.txt";
                }
                fs = new FileStream(logPath, FileMode.Append);
                string str = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " - " + message + "\r\n"; ;
                fs.Write(utf8.GetBytes(str), 0, utf8.GetByteCount(str));
                fs.Close();
            }
            catch (Exception)
            {

            }
        }
    }
}
