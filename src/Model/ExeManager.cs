/*
 * Keeps the list of external programs the app can launch, each tagged with a short lowercase
 * letter code. On the first start the constructor probes the registry and fixed folders for common
 * programs; on later starts the list begins empty and the caller refills it from saved paths.
 * AddWithoutException and Add apply the same rules: the file must exist and its path must not
 * contain an existing entry's Name. The only difference is that one skips a rejected path silently
 * and the other throws. Every change to the list reruns CreateAcceralators, so the codes follow
 * index order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace StockFiler_MVVM.Model {
    class ExeManager {
        public List<ExeFile> exeFiles;
        private int AcceralatorDigit;
        #region コンストラクタ

        public ExeManager(int startCount) {
            exeFiles = new List<ExeFile>();

            // Manager passes the start count read from the save file, and only zero, the first
            // start, runs the detection below.
            if (startCount != 0) return;

            AddWithoutException(GetExeFilePathByRegistry("Excel.Application"));
            AddWithoutException(GetExeFilePathByRegistry("Word.Application"));
            AddWithoutException(GetExeFilePathByRegistry("PowerPoint.Application"));
            AddWithoutException(GetExeFilePathByRegistry("OneNote.Application"));
            AddWithoutException(System.Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\System32\notepad.exe");
            AddWithoutException(System.Environment.GetFolderPath(Environment.SpecialFolder.Windows) + @"\System32\mspaint.exe");
            AddWithoutException(System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Programs\Microsoft VS Code\Code.exe");
            // The finders return an empty string when the registry key is missing, and File.Exists
            // rejects that, so absent programs are skipped.
            AddWithoutException(FindChromePath());
            AddWithoutException(FindEdgePath());
            AddWithoutException(@"C:\Program Files\Inkscape\bin\inkscape.exe");
        }

        #endregion

        public void AddWithoutException(string path) {
            if (!File.Exists(path)) return;

            // The duplicate check is a case-insensitive test of whether the new path contains each
            // entry's Name, not an exact path comparison.
            for (int i = 0; i < exeFiles.Count; ++i) {
                if (path.IndexOf(exeFiles[i].Name, StringComparison.OrdinalIgnoreCase) >= 0) return;
            }

            exeFiles.Add(new ExeFile(path));
            CreateAcceralators();
        }

        public void Add(string path) {
            if (!File.Exists(path))
                throw new FileNotFoundException();

            for (int i = 0; i < exeFiles.Count; ++i) {
                if (path.IndexOf(exeFiles[i].Name, StringComparison.OrdinalIgnoreCase) >= 0)
                    throw new Exception("既に追加されています。");
            }

            exeFiles.Add(new ExeFile(path));
            CreateAcceralators();
        }

        public void Remove(int index) {
            exeFiles.RemoveAt(index);
            CreateAcceralators();
        }

        protected void CreateAcceralators() {
            // The code length is floor(log26(count)) + 1, so 30 entries give log26(30) ≈ 1.04 and
            // two letters per code, while 5 entries give one letter.
            AcceralatorDigit = (int)Math.Log(exeFiles.Count, 26) + 1;
            for (int i = 0; i < exeFiles.Count; ++i) {
                string acceralator = "";
                int temp = i;
                // Writes index i in base 26 from the least significant digit and then reverses the
                // letters, so with two-letter codes index 27 gives "bb" and index 0 gives "aa".
                for (int j = 0; j < AcceralatorDigit; ++j) {
                    int digitNumber = temp % 26;
                    temp /= 26;
                    acceralator += ((char)(digitNumber + 'a')).ToString();
                }
                exeFiles[i].Acceralator = new string(acceralator.Reverse().ToArray());
            }

        }

        private string FindChromePath() {
            string path = "";

            try {
                // Takes the first double-quoted part of the handler's default command. A missing
                // key makes OpenSubKey return null, the call throws, and the empty path stands.
                path = Regex.Match((string)Registry.ClassesRoot.OpenSubKey(@"ChromeHTML\shell\open\command").GetValue(null), "\"(.*?)\"").Groups[1].Value;
            }
            catch {

            }

            return path;
        }

        private string FindEdgePath() {
            string path = "";

            try {
                path = Regex.Match((string)Registry.ClassesRoot.OpenSubKey(@"microsoft-edge\shell\open\command").GetValue(null), "\"(.*?)\"").Groups[1].Value;
            }
            catch {

            }

            return path;
        }

        /// <summary>
        /// Resolves a ProgID to its executable in two registry hops: ProgID\CLSID gives the class
        /// id, then CLSID\{id}\LocalServer32 gives the command line, with any /automation switch
        /// and quotes stripped. If either key is missing, an empty string is returned.
        /// </summary>
        private string GetExeFilePathByRegistry(string appName) {
            string classId = "";
            string fullPath = "";

            //CLSID取得
            var rk = Registry.LocalMachine.OpenSubKey($@"Software\Classes\{appName}\CLSID");
            if (rk != null) {
                classId = rk.GetValue("").ToString();
                rk.Close();
            }

            //フルパス取得
            if (classId != "") {
                string regPath = string.Format(@"Software\Classes\CLSID\{0}\LocalServer32", classId);
                rk = Registry.LocalMachine.OpenSubKey(regPath);
                if (rk != null) {
                    fullPath = rk.GetValue("").ToString();
                    fullPath = fullPath.Replace(" /automation", "");
                    fullPath = fullPath.Replace(" /Automation", "");
                    fullPath = fullPath.Replace(" /AUTOMATION", "");
                    fullPath = fullPath.Replace("\"", "");
                    rk.Close();
                }
            }

            return fullPath;
        }



    }
}
