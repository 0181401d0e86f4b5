using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Toolkit1
{
    public class Toolkit
    {
        #region Settings File

        /// <summary>
        /// The part of a setting to return
        /// </summary>
        public enum SettingType
        {
            name,
            value
        }

        /// <summary>
        /// Gets a setting from a string in key = setting format
        /// </summary>
        /// <param name="text">The String containing the setting</param>
        /// <param name="type">The type of setting you want returned</param>
        /// <param name="ch">The string that seperates the setting</param>
        public static string getSetting(string text, SettingType type, string ch = "=")
        {
            int counter = 0;
            string[] setting = new string[2];
            try
            {
                while (counter < text.Length)
                {
                    if (text.Substring(counter, 1) == ch)
                    {
                        setting[0] = text.Substring(0, counter);
                        setting[1] = text.Substring(counter + 1);
                        break;
                    }
                    counter++;
                }
                // The name and value are returned as found, with no trimming, so "key = value"
                // gives "key " and " value".
                if (type == SettingType.name)
                    return setting[0];
                else if (type == SettingType.value)
                    return setting[1];
                else
                    return null;
            }
            catch
            {
                return "error";
            }
        }

        /// <summary>
        /// Each slash adds the whole text before it, not the piece between slashes. For example,
        /// "a/b/" gives "a" and "a/b". Text after the last slash is never added, and text without a
        /// slash gives an empty list.
        /// </summary>
        public static List<string> getMultipleValue(string text)//Use for tag lists
        {
            List<string> lst = new List<string>();
            int counter = 0;

            while (counter < text.Length)
            {
                if (text.Substring(counter, 1) == "/")
                {
                    lst.Add(text.Substring(0, counter));
                }
                counter++;
            }

            return lst;
        }
        #endregion

        #region File IO

        /// <summary>
        /// Counts the number of lines present in a text file located at path
        /// </summary>
        /// <param name="path">The full path of the file.</param>
        /// <returns>The number of lines present in the file.</returns>
        public static int CountLinesInFile(string path)
        {
            // An empty file gives 0.
            int count = 0;
            using (StreamReader s = new StreamReader(path))
                while (s.ReadLine() != null)
                    count++;
            return count;
        }

        /// <summary>
        /// Reads a text file and returns an array of its lines.
        /// </summary>
        /// <param name="path">The full path of the file.</param>
        /// <returns>An array containg the lines of the file.</returns>
        public static string[] ReadText(string path)
        {
            // The file is read twice. The first pass sizes the array, so the second pass relies on
            // the file being unchanged in between.
            int lineCount = Toolkit.CountLinesInFile(path);
            string[] lines = new string[lineCount];
            StreamReader s = new StreamReader(path);
          
            int c = 0;
            while (!s.EndOfStream)
            {
                lines[c] = s.ReadLine();
                c++;
            }
          
            s.Close();
          
            return (lines);
        }

        public static void WriteText(string path, string[] text)
        {
            // The file is created or overwritten, and each entry becomes one line, followed by a
            // line break.
            StreamWriter s = new StreamWriter(path);
            for (int i = 0; i < text.Length; i++)
                s.WriteLine(text[i]);
            
            s.Close();
        }

        /// <summary>
        /// Stops the current thread from operation for an allotted amount of time.
        /// </summary>
        /// <param name="time"></param>
        public static void Sleep(int time)//Thread.Sleep methdo
        {
            System.Threading.Thread.Sleep(time);
        }

        /// <summary>
        /// Returns the name of a fiel in a path (C:/Script.cs returns Script)
        /// </summary>
        /// <param name="path">The full path of the file in question.</param>
        /// <returns>The file name without an extension.</returns>
        public static string getFileName(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Returns the name ofa  file in a path with the file extension.
        /// </summary>
        /// <param name="path">The full path of the file in question.</param>
        /// <returns>The file name with the extension.</returns>
        public static string getFileNameWithExt(string path)
        {
            return Path.GetFileName(path);
        }

        /// <summary>
        /// Returns a files extension.
        /// </summary>
        /// <param name="path">The full path of the file in question.</param>
        /// <returns>The extension of the file.</returns>
        public static string getFileExt(string path)
        {
            return Path.GetExtension(path);
        }
        #endregion
    }
}
