/*
 * Keeps a list of file and folder entries, each given a short lowercase-letter shortcut, and turns
 * shortcuts typed by the user into selection, rename, repeat-rename, open, delete and lookup
 * actions on those entries. Renames and repeat renames move the item on disk and then report the
 * old and new path through NameChanged; they leave the list itself unchanged. ExDirectory browses
 * one folder at a time, or the drive list when its path is null. Update rebuilds the entries from
 * disk, reassigns shortcuts and restores the selection. ExDirectory also keeps a back history, and
 * copies or moves stocked items into the current folder, then repoints the stock and favorites at
 * the new paths.
 */
using StockFiler_MVVM.ViewModels;
using StockFiler_MVVM.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace StockFiler_MVVM.Model
{
    internal abstract class DirectoryBase
    {


        /// <summary>
        /// Raised with the old and the new full path after an item is moved by a rename;
        /// invokeNameChangedCallback lets other objects raise it too.
        /// </summary>
        public event Action<string, string> NameChanged;


        /// <summary>
        /// Writes each index in base 26 with letters a to z, padded to a width fixed by the entry
        /// count. The width is floor(log26(count)) + 1, so 1 to 25 entries get one letter. With 30
        /// entries the width is 2: index 0 becomes "aa", 1 becomes "ab", and 27 becomes "bb".
        /// Digits are produced least significant first, so the string is reversed at the end.
        /// </summary>
        protected virtual void CreateAcceralators()
        {
            AcceralatorDigit = (int)Math.Log(FDInfos.Count, 26) + 1;
            for (int i = 0; i < FDInfos.Count; ++i)
            {
                string str = "";
                int k = i;
                for (int j = 0; j < AcceralatorDigit; ++j)
                {
                    int remainder = k % 26;
                    k = k / 26;
                    str += ((char)(remainder + 'a')).ToString();
                }
                FDInfos[i].Acceralator = new string(str.Reverse().ToArray());
            }
        }


        /// <summary>
        /// Removes only the first entry whose path matches exactly, then renumbers all shortcuts so
        /// they stay consecutive. Returns false when no entry matches.
        /// </summary>
        public bool RemoveByFullPath(string fullPath)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].FullPath == fullPath)
                {
                    FDInfos.Remove(FDInfos[i]);
                    CreateAcceralators();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as RemoveByFullPath, but the entry is found by its current shortcut. After the call
        /// the other entries may carry different shortcuts.
        /// </summary>
        public virtual bool Remove(string acceralator)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (acceralator == FDInfos[i].Acceralator)
                {
                    FDInfos.Remove(FDInfos[i]);
                    CreateAcceralators();
                    return true;
                }
            }
            return false;
        }




        public ObservableCollection<FDInfo> FDInfos { get; set; } = new ObservableCollection<FDInfo>();
        /// <summary>
        /// Shortcut width last computed by CreateAcceralators; every shortcut in the list has this
        /// many letters.
        /// </summary>
        public int AcceralatorDigit { get; set; } = 1;



        /// <summary>
        /// Renames the one entry currently being edited. The name case keeps the extension, and the
        /// extension case keeps the base name. The text typed is recorded for repeat-rename once
        /// the move is done, so a rename that fails leaves the last one to repeat.
        /// </summary>
        public bool renameIndividual(string textBoxText)
        {
            // Acts only on the first entry found in rename mode and returns at once. If no entry
            // is being renamed, it falls through and returns true.
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].NameSelectMode == FDInfo.EnumNameSelectMode.DuringRename)
                {
                    // The new path keeps the entry's parent folder and swaps only the last
                    // segment, joined with a backslash.
                    string parentPath = Directory.GetParent(FDInfos[i].FullPath).FullName;
                    string newFullPath = parentPath + "\\" + textBoxText + FDInfos[i].Extention;
                    // The compare ignores case, so typing the same name in another case, for
                    // example "Report" for "report.txt", returns false and moves nothing.
                    if (FDInfos[i].FullPath.ToUpper() == newFullPath.ToUpper())
                    {
                        return false;
                    }
                    // The attribute check on disk picks Directory.Move or File.Move, so folders
                    // and files are renamed the same way.
                    if (File.GetAttributes(FDInfos[i].FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(FDInfos[i].FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(FDInfos[i].FullPath, newFullPath);
                    }
                    RepeatRename.CreateDiffString(FDInfos[i].Name, textBoxText);

                    // FDInfos is not updated here; the list only learns the new path through
                    // whoever handles NameChanged.
                    NameChanged?.Invoke(FDInfos[i].FullPath, newFullPath);

                    return true;
                }

                // In extension mode the typed text replaces the whole extension, dot included. For
                // example, Name "report" with ".md" typed gives report.md, and typing "md" gives
                // reportmd.
                if (FDInfos[i].ExtentionSelectMode == FDInfo.EnumNameSelectMode.DuringRename)
                {
                    string parentPath = Directory.GetParent(FDInfos[i].FullPath).FullName;
                    string newFullPath = parentPath + "\\" + FDInfos[i].Name + textBoxText;
                    // As for the name: an unchanged extension renames nothing.
                    if (FDInfos[i].FullPath.ToUpper() == newFullPath.ToUpper())
                    {
                        return false;
                    }
                    if (File.GetAttributes(FDInfos[i].FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(FDInfos[i].FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(FDInfos[i].FullPath, newFullPath);
                    }
                    RepeatRename.CreateDiffString(FDInfos[i].Extention, textBoxText);
                    NameChanged?.Invoke(FDInfos[i].FullPath, newFullPath);
                    return true;
                }
            }
            // Reached only when no entry is in rename mode.
            return true;
        }


        /// <summary>
        /// Applies the last recorded edit to the entry behind the shortcut. SelectFirst replaces
        /// the first RemoveLength characters with DiffString, and SelectEnd replaces the last
        /// RemoveLength characters. For example, with DiffString "new_" and RemoveLength 4,
        /// SelectFirst turns old_photo into new_photo. For any other recorded mode nothing moves,
        /// and it still returns true.
        /// </summary>
        public bool RepeatRenameByAcceralator(string acceralator)
        {
            string fullPath;
            if (!GetFullPathByAcceralator(acceralator, out fullPath))
            {
                return false;
            }

            // Chooses whether the recorded edit applies to the base name or to the extension.
            if (RepeatRename.PreviousSelectModeIsByName)
            {
                if (RepeatRename.PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectFirst)
                {
                    // A fresh FDInfo is read from disk to split the current name from its
                    // extension. The Substring needs the name to have at least RemoveLength
                    // characters.
                    FDInfo fDInfo = new FDInfo(fullPath);
                    string parentPath = Directory.GetParent(fDInfo.FullPath).FullName;
                    string newFullPath = parentPath + "\\" + RepeatRename.DiffString + fDInfo.Name.Substring(RepeatRename.RemoveLength, (fDInfo.Name.Length - RepeatRename.RemoveLength)) + fDInfo.Extention;
                    if (File.GetAttributes(fDInfo.FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(fDInfo.FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(fDInfo.FullPath, newFullPath);
                    }
                    NameChanged?.Invoke(fDInfo.FullPath, newFullPath);
                }

                else if (RepeatRename.PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectEnd)
                {
                    FDInfo fDInfo = new FDInfo(fullPath);
                    string parentPath = Directory.GetParent(fDInfo.FullPath).FullName;
                    string newFullPath = parentPath + "\\" + fDInfo.Name.Substring(0, (fDInfo.Name.Length - RepeatRename.RemoveLength)) + RepeatRename.DiffString + fDInfo.Extention;
                    if (File.GetAttributes(fDInfo.FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(fDInfo.FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(fDInfo.FullPath, newFullPath);
                    }
                    NameChanged?.Invoke(fDInfo.FullPath, newFullPath);
                }

            }
            else
            {

                if (RepeatRename.PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectFirst)
                {
                    FDInfo fDInfo = new FDInfo(fullPath);
                    // The extension is handled without its dot, and the dot is added back when the
                    // path is rebuilt. For example, ".txt" becomes "txt"; with SelectEnd,
                    // RemoveLength 1 and DiffString "m", report.txt becomes report.txm.
                    string _extention = fDInfo.Extention.Replace(".", "");
                    string parentPath = Directory.GetParent(fDInfo.FullPath).FullName;
                    string newFullPath = parentPath + "\\" + fDInfo.Name + "." + RepeatRename.DiffString + _extention.Substring(RepeatRename.RemoveLength, (_extention.Length - RepeatRename.RemoveLength));
                    if (File.GetAttributes(fDInfo.FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(fDInfo.FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(fDInfo.FullPath, newFullPath);
                    }
                    NameChanged?.Invoke(fDInfo.FullPath, newFullPath);
                }

                else if (RepeatRename.PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectEnd)
                {
                    FDInfo fDInfo = new FDInfo(fullPath);
                    string _extention = fDInfo.Extention.Replace(".", "");
                    string parentPath = Directory.GetParent(fDInfo.FullPath).FullName;
                    string newFullPath = parentPath + "\\" + fDInfo.Name + "." + _extention.Substring(0, (_extention.Length - RepeatRename.RemoveLength)) + RepeatRename.DiffString;
                    if (File.GetAttributes(fDInfo.FullPath).HasFlag(FileAttributes.Directory))
                    {
                        Directory.Move(fDInfo.FullPath, newFullPath);
                    }
                    else
                    {
                        File.Move(fDInfo.FullPath, newFullPath);
                    }
                    NameChanged?.Invoke(fDInfo.FullPath, newFullPath);
                }
            }
            return true;
        }

        /// <summary>
        /// Toggles selection on the first entry whose shortcut matches, so typing the same shortcut
        /// twice deselects it.
        /// </summary>
        public virtual bool SelectFileOrDirectory(string keyBuffer)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].Acceralator == keyBuffer)
                {
                    FDInfos[i].IsSelect = !FDInfos[i].IsSelect;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Selects every entry between the last selected entry and the entry behind the shortcut,
        /// both ends included. For example, with entries 2 and 5 selected, a shortcut for entry 8
        /// selects 5 to 8. With nothing selected, the range starts at index 0.
        /// </summary>
        public virtual bool SelectRange(string acceralator)
        {
            int previousSelect = 0;
            int currentSelect = 0;
            bool isFound = false;


            for (int j = 0; j < FDInfos.Count; j++)
            {
                if (FDInfos[j].IsSelect)
                {
                    // Later matches overwrite earlier ones, so this ends up as the highest
                    // selected index.
                    previousSelect = j;
                }

                if (FDInfos[j].Acceralator == acceralator)
                {
                    currentSelect = j;
                    isFound = true;
                }
            }

            if (!isFound)
            {
                return false;
            }


            // The two ends are swapped so the range always runs from the lower index up.
            if (currentSelect > previousSelect)
            {
                int tmp = previousSelect;
                previousSelect = currentSelect;
                currentSelect = tmp;
            }
            for (int j = currentSelect; j <= previousSelect; j++)
            {
                FDInfos[j].IsSelect = true;
            }
            return true;
        }


        public void AllFDInfoIsSelectToFalse()
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                FDInfos[i].IsSelect = false;
            }
        }

        /// <summary>
        /// On a miss, fullPath is set to null and the method returns false. ExDirectory overrides
        /// this to add the parent shortcut.
        /// </summary>
        public virtual bool GetFullPathByAcceralator(string acceralator, out string fullPath)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].Acceralator == acceralator)
                {
                    fullPath = FDInfos[i].FullPath;
                    return true;
                }
            }
            fullPath = null;
            return false;
        }

        /// <summary>
        /// Shows the open-with dialog modally, owned by the main window, for the entry's path. It
        /// returns true once the dialog closes, whatever the user chose there.
        /// </summary>
        public bool OpenWithByAcceralator(string acceralator, Manager manager)
        {
            string fullPath = null;
            if (!GetFullPathByAcceralator(acceralator, out fullPath))
            {
                return false;
            }
            OpenWithWindow window = new OpenWithWindow();
            window.Owner = Application.Current.MainWindow;
            OpenWithViewModel viewModel = new OpenWithViewModel(manager.exeManager, fullPath);
            window.DataContext = viewModel;
            window.ShowDialog();
            return true;
        }

        /// <summary>
        /// Lets outside code, such as another panel that moved the item, raise this list's
        /// NameChanged event.
        /// </summary>
        public void invokeNameChangedCallback(string before, string after)
        {
            NameChanged?.Invoke(before, after);
        }
        /// <summary>
        /// Replaces each entry whose path equals before with a new FDInfo read from after, then
        /// reassigns shortcuts, since the new entry starts without one. Shortcuts are rebuilt on
        /// every pass of the loop, and not at all when the list is empty.
        /// </summary>
        public virtual void OnNameChanged(string before, string after)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].FullPath == before)
                {
                    FDInfos[i] = new FDInfo(after);
                }
                CreateAcceralators();
            }

        }

        /// <summary>
        /// Opens the path through the shell, so a file opens in its associated program. Any
        /// exception from the lookup or from starting the process makes it return false.
        /// </summary>
        public bool OpenExplorerByAcceralator(string acceralator)
        {
            try
            {
                string fullPath = null;
                if (!GetFullPathByAcceralator(acceralator, out fullPath))
                {
                    return false;
                }
                Process.Start(new ProcessStartInfo(fullPath) { UseShellExecute = true });
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True if the name (with its extension) of any stocked path is already listed here,
        /// ignoring case as Windows does.
        /// </summary>
        public bool IsExistsSameNameFD(Stock stock)
        {
            if (IsExistsSameNameFD(stock.FDInfos.Select(x => x.FullPath).ToArray()))
            {
                return true;
            }

            return false;

        }

        public bool IsExistsSameNameFD(string[] fullPathes)
        {
            foreach (string path in fullPathes)
            {
                if (IsExistsSameNameFD(path))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only the file-name part of fullPath with each entry's name plus extension, so
        /// files with the same name in other folders count as clashes.
        /// </summary>
        private bool IsExistsSameNameFD(string fullPath)
        {
            foreach (FDInfo fdInfo in FDInfos)
            {
                if (string.Equals(fdInfo.Name + fdInfo.Extention, Path.GetFileName(fullPath), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Every entry with exactly this path is repointed, not just the first.
        /// </summary>
        public void RetouchPath(string oldPath, string newPath)
        {
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].FullPath == oldPath)
                {
                    RetouchPath(i, newPath);
                }
            }
        }

        /// <summary>
        /// Both shortcuts are carried over because the new FDInfo would lose them.
        /// </summary>
        public void RetouchPath(int index, string newPath)
        {
            string acc = FDInfos[index].AcceralatorInStockPanel;
            string accInList = FDInfos[index].Acceralator;
            FDInfos[index] = new FDInfo(newPath);
            FDInfos[index].AcceralatorInStockPanel = acc;
            FDInfos[index].Acceralator = accInList;
        }


        /// <summary>
        /// Lists one entry per line, each ending in CRLF, including the last. Folders are written
        /// without their extension part, and files with it, as in report.txt.
        /// </summary>
        public string GetFDInfosStrings()
        {
            string s = string.Empty;
            for (int i = 0; i < FDInfos.Count; i++)
            {
                s += FDInfos[i].Name;
                if (FDInfos[i].MyIcon != EnumIcon.Folder)
                {
                    s += FDInfos[i].Extention;
                }
                s += "\r\n";
            }

            return s;
        }

        /// <summary>
        /// Puts the selected paths on the clipboard in the file-drop format, the form Explorer
        /// pastes as files. An empty selection puts an empty list.
        /// </summary>
        public void CopyPath()
        {
            var data = new System.Windows.Forms.DataObject(System.Windows.Forms.DataFormats.FileDrop, FDInfos.Where(x => x.IsSelect).Select(x => x.FullPath).ToArray());
            System.Windows.Forms.Clipboard.SetDataObject(data);
        }
    }



    internal class ExDirectory : DirectoryBase
    {
        /// <summary>
        /// Cap on the back history; because AddPrevDirectoriesList trims as soon as the count
        /// reaches it, at most 19 folders are kept.
        /// </summary>
        private const int HISTORY_NUM = 20;

        #region Fields
        /// <summary>
        /// How many steps back ChangePrevDirectory has gone since the last ChangeDirectory; it is
        /// the index of the next folder to return to.
        /// </summary>
        int CurrentPrevDirectoriesNum = 0;
        #endregion

        #region Properties
        /// <summary>
        /// String型でフルパスを示す
        /// フルパスがnullの場合PCに存在するドライブ一覧を表示する
        /// </summary>
        public string FullPath { get; set; }
        /// <summary>
        /// Back history, newest first; it may hold null, which stands for the drive list.
        /// </summary>
        private List<string> PrevDirectories { get; set; }
        #endregion


        #region Delegates
        /// <summary>
        /// Raised with the current folder and then with the file when a file is opened; the
        /// returned bool is ignored.
        /// </summary>
        public event Func<string, bool> OnAddHistory;
        /// <summary>
        /// Raised with the path of each item deleted through this folder.
        /// </summary>
        public event Action<string> OnDelete;  //送信：削除したファイルの入れ替え
        #endregion

        #region Constructor
        /// <summary>
        /// Lists the folder, or the drives when fullPath is null, as soon as the object is built.
        /// </summary>
        public ExDirectory(string fullPath)
        {
            FullPath = fullPath;
            PrevDirectories = new List<string>();
            Update();
        }
        #endregion



        /// <summary>
        /// 現在表示されているディレクトリを分解して再度代入
        /// </summary>
        public void Update()
        {
            // Selection is remembered by path because the entries are rebuilt as new objects
            // below.
            List<string> selectedFiles = new List<string>();
            for (int i = 0; i < FDInfos.Count; ++i)
            {
                if (FDInfos[i].IsSelect)
                {
                    selectedFiles.Add(FDInfos[i].FullPath);
                }
            }
            // A new collection replaces the old one, so code still holding the old instance will
            // not see the new entries.
            FDInfos = new ObservableCollection<FDInfo>();

            if (FullPath == null)
            {
                string[] drives = Directory.GetLogicalDrives();
                foreach (string drive in drives)
                {
                    FDInfos.Add(new FDInfo(drive));
                }
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(FullPath);


                // Folders are listed before files. An entry whose FDInfo throws
                // NotSupportedException is skipped, but errors from GetDirectories or GetFiles
                // themselves reach the caller.
                foreach (var myDirectory in directoryInfo.GetDirectories())
                {
                    try
                    {
                        FDInfos.Add(new FDInfo(myDirectory.FullName));
                    }
                    catch (NotSupportedException)
                    {
                    }
                }
                foreach (var myFile in directoryInfo.GetFiles())
                {
                    try
                    {
                        FDInfos.Add(new FDInfo(myFile.FullName));
                    }
                    catch (NotSupportedException)
                    {
                    }
                }
            }
            CreateAcceralators();
            // Reselects each new entry whose path matches a remembered selection; entries that
            // disappeared on disk simply drop out.
            for (int i = 0; i < FDInfos.Count; ++i)
            {
                for (int j = 0; j < selectedFiles.Count; ++j)
                {
                    if (FDInfos[i].FullPath == selectedFiles[j])
                    {
                        FDInfos[i].IsSelect = true;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a parent shortcut to the base lookup: any shortcut ending in "." means the parent
        /// folder. An empty shortcut, or a parent shortcut typed in the drive list, returns false.
        /// </summary>
        public override bool GetFullPathByAcceralator(string acceralator, out string fullPath)
        {
            fullPath = null;
            if (acceralator.Length <= 0)
            {
                return false;
            }
            if (acceralator.Substring(acceralator.Length - 1) == ".")
            {
                if (string.IsNullOrEmpty(FullPath))
                {
                    return false;
                }
                DirectoryInfo info = new DirectoryInfo(FullPath);
                if (info.Parent == null)
                {
                    // At a drive root there is no parent, so the method succeeds with a null path.
                    // ChangeDirectoryOrOpenFileByFullPath then treats null as the drive list.
                    return true;
                }
                fullPath = info.Parent.FullName;
                return true;
            }
            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].Acceralator == acceralator)
                {
                    fullPath = FDInfos[i].FullPath;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Null switches to the drive list. A file is opened through the shell after both the
        /// current folder and the file are offered to history. A folder becomes the current folder.
        /// </summary>
        public void ChangeDirectoryOrOpenFileByFullPath(string fullPath)
        {
            if (fullPath == null)
            {
                ChangeDirectory(fullPath);
                return;
            }
            if (!File.GetAttributes(fullPath).HasFlag(FileAttributes.Directory))
            {
                OnAddHistory?.Invoke(FullPath);
                OnAddHistory?.Invoke(fullPath);
                Process.Start(new ProcessStartInfo(fullPath) { UseShellExecute = true });
            }
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(fullPath);
                // The listing is discarded; it runs so that a folder that cannot be read throws
                // here, before the history and current path are changed.
                directoryInfo.GetDirectories();
                ChangeDirectory(fullPath);
            }
        }

        /// <summary>
        /// Pushes the folder being left, possibly null, onto the history, and restarts back
        /// navigation from the newest entry.
        /// </summary>
        public void ChangeDirectory(string fullPath)
        {
            AddPrevDirectoriesList(FullPath);
            CurrentPrevDirectoriesNum = 0;
            FullPath = fullPath;
            Update();
        }


        /// <summary>
        /// Tries New1, New2 and so on inside the current folder until no folder of that name
        /// exists, creates it, and returns its full path.
        /// </summary>
        public string CreateDirectory()
        {
            string path;
            int num = 0;
            do
            {
                ++num;
                path = FullPath + "\\" + "New" + num.ToString();
            } while (Directory.Exists(path));
            Directory.CreateDirectory(path);

            return path;
        }


        /// <summary>
        /// Deletes the first entry with this shortcut after confirmation. It does not remove the
        /// entry from FDInfos, so the caller must run Update to refresh the list.
        /// </summary>
        public bool Delete(string acceralator)
        {

            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].Acceralator == acceralator)
                {
                    bool? dialogResult = ShowMessageWindow();
                    // "No" cancels, and so does closing the dialog without an answer: ShowDialog
                    // then gives false as well.
                    if (dialogResult == false)
                    {
                        return false;
                    }

                    // The entry's icon, not the disk, decides between deleting a whole folder tree
                    // and deleting a single file.
                    if (FDInfos[i].MyIcon == EnumIcon.Folder)
                    {
                        Directory.Delete(FDInfos[i].FullPath, true);
                        OnDelete?.Invoke(FDInfos[i].FullPath); //発信：MainPanelの遷移履歴にあるファイルが削除されました。
                    }
                    else
                    {
                        File.Delete(FDInfos[i].FullPath);
                        OnDelete?.Invoke(FDInfos[i].FullPath); //発信：MainPanelの遷移履歴にあるファイルが削除されました。
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks for confirmation in a modal window owned by the main window and returns its dialog
        /// result.
        /// </summary>
        private static bool? ShowMessageWindow()
        {
            MessageWindow2 window = new MessageWindow2();
            window.Owner = Application.Current.MainWindow;
            MessageWindow2ViewModel viewModel = new MessageWindow2ViewModel("本当に削除しますか?");
            window.DataContext = viewModel;
            return window.ShowDialog();
        }

        /// <summary>
        /// A path that exists as neither a folder nor a file is silently ignored.
        /// </summary>
        private void DeleteByFullPath(string fullPath)
        {
            if (Directory.Exists(fullPath))
            {
                Directory.Delete(fullPath, true);
            }
            else if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }


        /// <summary>
        /// Asks once for the whole selection, then deletes every selected entry and raises OnDelete
        /// for each one; the list is not refreshed here.
        /// </summary>
        public void DeleteSelectedFD()
        {
            bool? dialogResult = ShowMessageWindow();
            if (dialogResult == false)
            {
                return;
            }

            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].IsSelect)
                {
                    DeleteByFullPath(FDInfos[i].FullPath);
                    OnDelete?.Invoke(FDInfos[i].FullPath);
                }
            }
        }

        /// <summary>
        /// Asks once, then deletes every listed entry and raises OnDelete for each, without
        /// refreshing the list.
        /// </summary>
        public void DeleteAll()
        {
            bool? dialogResult = ShowMessageWindow();
            if (dialogResult == false)
            {
                return;
            }
            for (int i = 0; i < FDInfos.Count; i++)
            {
                DeleteByFullPath(FDInfos[i].FullPath);
                OnDelete?.Invoke(FDInfos[i].FullPath);
            }
        }


        /// <summary>
        /// Copies every stocked item into the current folder, then points each stock entry at its
        /// copy. Any favorite holding the old path is rewritten to the new one, so both follow the
        /// copies.
        /// </summary>
        public void FDCopy(Stock stock, List<Favorite> favorites, bool isRecursive = true)
        {
            FDCopy(stock.FDInfos.Select(x => x.FullPath).ToArray(), isRecursive);
            for (int i = 0; i < stock.FDInfos.Count; i++)
            {
                // The old path is read before RetouchPath replaces the entry.
                string before = stock.FDInfos[i].FullPath;
                // Built the same way FDCopy(string) names the target, from the current folder and
                // the item's name plus extension, so it points at the copy.
                string after = FullPath + "\\" + stock.FDInfos[i].Name + stock.FDInfos[i].Extention;
                stock.RetouchPath(i, after);


                //お気に入りのフルパスもここで置き換えなければならない
                //ために、複数のお気に入りから調査して置き換える
                for (int j = 0; j < favorites.Count; j++)
                {
                    favorites[j].RetouchPath(before, after);
                }
            }
        }



        /// <summary>
        /// 推奨しない
        /// </summary>
        /// <param name="stock"></param>
        public void FDCopy(Stock stock, bool isRecursive = true)
        {
            FDCopy(stock.FDInfos.Select(x => x.FullPath).ToArray(), isRecursive);
            for (int i = 0; i < stock.FDInfos.Count; i++)
            {
                stock.RetouchPath(i, FullPath + "\\" + stock.FDInfos[i].Name + stock.FDInfos[i].Extention);
            }
        }

        /// <summary>
        /// Paths are copied in order; an exception stops the remaining ones.
        /// </summary>
        public void FDCopy(string[] fullPathes, bool isRecursive = true)
        {
            foreach (string path in fullPathes)
            {
                FDCopy(path, isRecursive);
            }
        }

        /// <summary>
        /// A file is copied into the current folder and overwrites any file of the same name. A
        /// folder is copied through CopyDirectory. A path that exists as neither throws
        /// FileNotFoundException.
        /// </summary>
        public void FDCopy(string fullPath, bool isRecursive = true)
        {
            if (File.Exists(fullPath))
            {
                FileInfo fileInfo = new FileInfo(fullPath);
                File.Copy(fullPath, FullPath + "\\" + fileInfo.Name, true);
            }
            else if (Directory.Exists(fullPath))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(fullPath);
                CopyDirectory(fullPath, FullPath + "\\" + directoryInfo.Name, isRecursive);
            }
            else
            {
                throw new FileNotFoundException();
            }
        }

        /// <summary>
        /// The target folder is created, and given the source's attributes, only when it does not
        /// exist yet. Files inside it are overwritten. With isRecursive false, only the empty
        /// target folder is made; deeper levels are always copied recursively.
        /// </summary>
        public static void CopyDirectory(string sourceDirName, string destDirName, bool isRecursive = true)
        {
            if (Directory.Exists(destDirName) == false)
            {
                Directory.CreateDirectory(destDirName);
                File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
            }

            // The trailing separator lets child names be appended directly below.
            if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
            {
                destDirName = destDirName + Path.DirectorySeparatorChar;
            }
            if (isRecursive == true)
            {
                string[] files = Directory.GetFiles(sourceDirName);
                foreach (string file in files)
                {
                    File.Copy(file, destDirName + Path.GetFileName(file), true);
                }

                string[] dirs = Directory.GetDirectories(sourceDirName);
                foreach (string dir in dirs)
                {
                    CopyDirectory(dir, destDirName + Path.GetFileName(dir), true);
                }
            }
        }

        /// <summary>
        /// Moves the stocked items into the current folder, then repoints the stock and every
        /// matching favorite as FDCopy does.
        /// </summary>
        public void FDMove(Stock stock, List<Favorite> favorites)
        {
            FDMove(stock.FDInfos.Select(x => x.FullPath).ToArray());
            for (int i = 0; i < stock.FDInfos.Count; i++)
            {
                string before = stock.FDInfos[i].FullPath;
                string after = FullPath + "\\" + stock.FDInfos[i].Name + stock.FDInfos[i].Extention;
                stock.RetouchPath(i, after);

                //お気に入りのフルパスもここで置き換えなければならない
                //ために、複数のお気に入りから調査して置き換える
                for (int j = 0; j < favorites.Count; j++)
                {
                    favorites[j].RetouchPath(before, after);
                }
            }
        }

        public void FDMove(Stock stock)
        {
            FDMove(stock.FDInfos.Select(x => x.FullPath).ToArray());
            for (int i = 0; i < stock.FDInfos.Count; i++)
            {
                stock.RetouchPath(i, FullPath + "\\" + stock.FDInfos[i].Name + stock.FDInfos[i].Extention);
            }
        }

        public void FDMove(string[] files)
        {
            foreach (string file in files)
            {
                FDMove(file);
            }
        }

        /// <summary>
        /// A move is a full recursive copy followed by deleting the source, so it works across
        /// drives. If the copy throws, the source is left in place.
        /// </summary>
        public void FDMove(string fullPath)
        {
            FDCopy(fullPath);
            DeleteByFullPath(fullPath);
        }


        public bool IsSubDirectory(Stock stock)
        {
            if (IsSubDirectory(stock.FDInfos.Select(x => x.FullPath).ToArray()))
            {
                return true;
            }
            return false;
        }

        public bool IsSubDirectory(string[] files)
        {
            foreach (string file in files)
            {
                if (IsSubDirectory(file))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True when the given existing folder is the current folder or one of its ancestors, where
        /// putting it here would place it inside itself. For example, C:\a is found when the
        /// current folder is C:\a\b. Paths are matched exactly, case included.
        /// </summary>
        public bool IsSubDirectory(string file)
        {
            if (!Directory.Exists(file))
            {
                return false;
            }
            var info = new DirectoryInfo(FullPath);
            while (true)
            {
                if (info == null)
                {
                    break;
                }
                if (info.FullName == file)
                {
                    return true;
                }
                info = Directory.GetParent(info.FullName);
            }
            return false;
        }


        /// <summary>
        /// Newest first; once the count reaches HISTORY_NUM the oldest entry is dropped.
        /// </summary>
        private void AddPrevDirectoriesList(string fullPath)
        {
            PrevDirectories.Insert(0, fullPath);
            if (PrevDirectories.Count >= HISTORY_NUM)
            {
                PrevDirectories.RemoveAt(PrevDirectories.Count - 1);
            }
        }

        /// <summary>
        /// Each call goes one step further back without adding to the history, and it does nothing
        /// once the history runs out. For example, after A, then B, then C, the history holds B and
        /// A: the first call shows B, the second A, and the third does nothing.
        /// </summary>
        public void ChangePrevDirectory()
        {
            if (PrevDirectories.Count <= CurrentPrevDirectoriesNum)
            {
                return;
            }
            FullPath = PrevDirectories[CurrentPrevDirectoriesNum];
            ++CurrentPrevDirectoriesNum;
            Update();
        }

        /// <summary>
        /// Copies each path into the current folder, overwriting same-named files; an exception
        /// stops the rest.
        /// </summary>
        public void PasteFromClipboard(System.Collections.Specialized.StringCollection files)
        {
            foreach (string file in files)
            {
                FDCopy(file);
            }
        }
    }
}
