using System;
using System.IO;

namespace StockFiler_MVVM.Model {
    internal partial class FDInfo {
        /// <summary>
        /// A folder keeps its whole name and an empty extension; a file's name is split from its
        /// extension, which keeps its dot (".txt"). A drive root is named as the address bar names
        /// it ("C:").
        /// </summary>
        public FDInfo(string fullPath) {
            FullPath = fullPath;
            if (Directory.Exists(fullPath)) {
                Name = new AddressBarItem(fullPath).Name;
                Extention = string.Empty;
                MyIcon = EnumIcon.Folder;
                LastWriteTime = Directory.GetLastWriteTime(fullPath);
                return;
            }
            Name = Path.GetFileNameWithoutExtension(fullPath);
            Extention = Path.GetExtension(fullPath);
            MyIcon = GetIconKind(Extention);
            LastWriteTime = File.GetLastWriteTime(fullPath);
            // An entry whose icon can't be had (or where WPF imaging doesn't load) lists without
            // one.
            try {
                SetBitmapSource();
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// The icon is made once per extension and kept in BitmapSourceCache.
        /// </summary>
        void SetBitmapSource() {
            string key = Extention.ToLower();
            if (!BitmapSourceCache.caches.ContainsKey(key)) {
                BitmapSourceCache.caches[key] = ExeFile.CreateBitmapSource(FullPath);
            }
            bitmapSource = BitmapSourceCache.caches[key];
        }

        static EnumIcon GetIconKind(string extention) {
            switch (extention.ToLower()) {
                case ".lnk": case ".url": return EnumIcon.Link;
                case ".txt": return EnumIcon.Text;
                case ".xls": case ".xlsx": case ".xlsm": case ".csv": return EnumIcon.Excel;
                case ".doc": case ".docx": return EnumIcon.Word;
                case ".ppt": case ".pptx": return EnumIcon.PowerPoint;
                case ".pdf": return EnumIcon.Pdf;
                case ".zip": return EnumIcon.Zip;
                default: return EnumIcon.Other;
            }
        }
    }
}
