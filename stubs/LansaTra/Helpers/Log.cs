// Replacement for the maker's LansaTra.Helpers (not available here): a plain text log file.
using System;
using System.IO;

namespace LansaTra.Helpers
{
    public class Log
    {
        private readonly string _path;

        /// <summary>
        /// Every line is indented by two spaces per level, this indent included.
        /// </summary>
        public int indent;

        /// <summary>
        /// A log in that folder, made when missing; without append an existing file is emptied.
        /// </summary>
        public Log(string folder, string fileName, bool append)
        {
            Directory.CreateDirectory(folder);
            _path = Path.Combine(folder, fileName);
            if (!append)
                File.WriteAllText(_path, String.Empty);
        }

        public void AppendLine(int level, string text)
        {
            File.AppendAllText(_path, new string(' ', 2 * (indent + level)) + text + Environment.NewLine);
        }

        public void AppendLine()
        {
            File.AppendAllText(_path, Environment.NewLine);
        }
    }
}
