using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Reading and writing text files and folders.
    /// </summary>
    public static class DuiHelperFile
    {
        /// <summary>
        /// Writes the text (UTF-8), creating the folder; false when it can't be written.
        /// </summary>
        public static bool SaveFile(string content, string path)
        {
            try
            {
                CheckAndCreatePath(path);
                File.WriteAllText(path, content ?? "", new UTF8Encoding(false));
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The file's text, or "" when it doesn't exist.
        /// </summary>
        public static string LoadFile(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// Reads a file another program may have open for writing.
        /// </summary>
        public static string GetFileTextWithShare(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(fs, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Writes a text file in the system's default encoding (as batch and CSV files are read).
        /// </summary>
        public static bool WriteBatFile(string path, string content)
        {
            return Write(path, content, Encoding.Default);
        }

        /// <summary>
        /// Writes a text file as UTF-8.
        /// </summary>
        public static bool WriteBatFileutf(string path, string content)
        {
            return Write(path, content, new UTF8Encoding(false));
        }

        private static bool Write(string path, string content, Encoding encoding)
        {
            try
            {
                CheckAndCreatePath(path);
                File.WriteAllText(path, content ?? "", encoding);
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Creates the folder of a file path; true when it exists afterwards.
        /// </summary>
        public static bool CheckAndCreatePath(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dir))
                return true;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return Directory.Exists(dir);
        }

        public static bool CheckFileIsExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Paths of every file in the folder and its subfolders; empty when it doesn't exist.
        /// </summary>
        public static List<string> GetAllFile(string dir)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).ToList();
        }

        /// <summary>
        /// Deletes the files and subfolders of a folder, keeping the folder.
        /// </summary>
        public static void ClearFolder(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            foreach (var file in Directory.GetFiles(dir))
                File.Delete(file);
            foreach (var sub in Directory.GetDirectories(dir))
                Directory.Delete(sub, true);
        }
    }
}
