/*
 * Reads single values from an INI-style text file whose path is fixed when the object is built.
 * Each lookup rereads the whole file and scans it from top to bottom, keeping track of the current
 * [section] header. It returns the value of the first key that matches, or the caller's default
 * when the file, the section or the key is not there.
 */
using System;
using System.IO;

namespace JALVIVEX
{
    /// <summary>
    /// 读取INI配置文件
    /// </summary>
    public class IniFiles
    {
        private string fileName;
        public IniFiles(string fileName)
        {
            this.fileName = fileName;
        }
        /// <summary>
        /// 读出节点下键的值，没有时返回默认值
        /// </summary>
        /// <param name="section"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string ReadString(string section, string key, string defaultValue)
        {
            // A missing file is not an error: the default comes back, just as it does for an
            // absent key.
            if (!File.Exists(fileName))
            {
                return defaultValue;
            }
            string current = null;
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                // Every header line replaces the current section, even when it is not the section
                // sought, so keys under a later header never count for an earlier one. Before the
                // first header, current is null, and only a null section argument matches those
                // keys.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                {
                    // The line is split at the first '=', so "a = b=c" gives key "a" and value
                    // "b=c". Section and key compare case-insensitively, so [DB] with "Host"
                    // matches a lookup of "db", "host".
                    int i = line.IndexOf('=');
                    if (string.Equals(line.Substring(0, i).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(i + 1).Trim();
                    }
                }
            }
            return defaultValue;
        }
    }
}
