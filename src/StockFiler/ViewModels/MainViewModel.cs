/*
 * A keyboard-driven file manager's main window state: keys, clicks and drops come in through the
 * view's callbacks, and every one of them goes through Run, which shows any failure's message and
 * then calls Refresh. Letters, digits and "." build up KeyBuffer, and ProcessKeyBuffer matches it
 * against the address bar's shortcuts or the target list's. A match goes either to an action that
 * a Ctrl key left waiting in nextShortcut, or to ActOnShortcut, which picks its operation by
 * Status. Status works as a state machine: StartStatus enters a status, a first shortcut moves a
 * "RangeFrom" status to its "RangeTo", and ActOnRange or Enter ends it. Every list is read through
 * TabIndex from the Manager's per-tab arrays.
 */
using StockFiler_MVVM.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static StockFiler_MVVM.Model.FDInfo;

namespace StockFiler.ViewModels
{
    /// <summary>
    /// The main window: one Manager, the tab shown, its mode and status, and the keys that act on
    /// them. Typed shortcuts act as soon as they equal one of the target list's.
    /// </summary>
    internal class MainViewModel : NotificationObject
    {
        /// <summary>
        /// The number of tabs: TabText shows this many, and Ctrl+1 to Ctrl+5 pick TabIndex 0 to 4,
        /// so the Manager's per-tab arrays must have at least this many entries.
        /// </summary>
        const int TAB_NUM = 5;
        /// <summary>
        /// Holds each tab's folder, stock, favourites and history, plus the settings; Save writes
        /// it all when the window closes.
        /// </summary>
        readonly Manager manager;

        /// <summary>
        /// What the next shortcut typed does when a key takes it as its entry (Ctrl+E, Ctrl+O, ...);
        /// null when none waits.
        /// </summary>
        Action<string> nextShortcut;
        /// <summary>
        /// The label shown before the typed keys while an action waits; ResetInput does not clear
        /// it, but TypedKeys hides it once nextShortcut is null.
        /// </summary>
        string nextShortcutName = string.Empty;
        /// <summary>
        /// The entry of the folder list whose name or extension box is open.
        /// </summary>
        FDInfo renamingFDInfo;
        /// <summary>
        /// Whether that box is the name's or the extension's, and where its caret went; both go to
        /// RepeatRename only with a rename that is done.
        /// </summary>
        bool renameByName;
        /// <summary>
        /// The caret mode the box was opened with, kept so that Enter can record it for
        /// RepeatRename.
        /// </summary>
        EnumNameSelectMode renameSelectMode;
        /// <summary>
        /// OnRename sets this, and it is reset just before each Enter so that it shows whether that
        /// Enter renamed anything.
        /// </summary>
        bool renamed;
        /// <summary>
        /// The shortcut that began a Ctrl+Shift+M range.
        /// </summary>
        string selectRangeFrom;
        /// <summary>
        /// The path of the entry dragged from the main list while the drag lasts; null otherwise.
        /// </summary>
        string draggedPath;

        /// <summary>
        /// The starting mode is written to the field, not through Mode, so no Refresh runs before
        /// the manager's lists are set up; each callback the view calls is a lambda here.
        /// </summary>
        public MainViewModel()
        {
            // Created first, because the mode and every list below are read from it.
            manager = new Manager();
            _mode = manager.setting.firstMode;
            KeyDown = OnKeyDown;
            ResetScrollPositionCallback = () => ScrollPosition = 0;
            // A click acts like typing the entry's whole shortcut: the buffer is replaced, not
            // added to, so an action waiting after Ctrl+E and the like also takes the clicked
            // entry.
            ClickCallBack = acc => Run(() => { KeyBuffer = acc; ProcessKeyBuffer(); });
            // Keeps the path being dragged so that OnFolderDrop can ignore a drop of that same
            // entry.
            DoDragCallBack = (element, fullPath) => draggedPath = fullPath;
            // A drop on the stock panel adds the dropped paths to this tab's stock.
            StockDropCallback = files => Run(() => Stock.Add(files));
            FolderDropCallback = files => Run(() => OnFolderDrop(files));
            RenameCallBack = OnRename;
            ClickTextBox = OnClickTextBox;
        }

        /// <summary>
        /// Tab 1 shows the given folder; one that can't be opened leaves the saved one.
        /// </summary>
        public MainViewModel(string folder) : this()
        {
            // Any failure is ignored, so the window still opens with the folder tab 1 already had.
            try
            {
                // Index 0 is tab 1; TabIndex starts at 0, so this is the tab shown first.
                manager.currentDirectory[0].ChangeDirectoryOrOpenFileByFullPath(folder);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the manager's state, settings included, to storage.
        /// </summary>
        public void OnClose(object sender, EventArgs e)
        {
            manager.Save();
        }

        #region Lists of the tab shown
        /// <summary>
        /// The shown tab, 0 to TAB_NUM - 1.
        /// </summary>
        private int _tabIndex;
        /// <summary>
        /// Switching to a tab reads its folder again: another tab may have changed it.
        /// </summary>
        public int TabIndex
        {
            get { return _tabIndex; }
            // The field is set before Update, so CurrentDirectory is already the new tab's; Update
            // and Refresh run even when SetProperty finds the index unchanged, so Ctrl plus the
            // current tab's number reads its folder again.
            private set { SetProperty(ref _tabIndex, value); CurrentDirectory.Update(); Refresh(); }
        }
        /// <summary>
        /// With TabIndex 1 the text is "1 [2] 3 4 5": the shown tab is in brackets, and numbers are
        /// one-based.
        /// </summary>
        public string TabText => string.Join(" ", Enumerable.Range(0, TAB_NUM).Select(i => i == TabIndex ? $"[{i + 1}]" : $"{i + 1}"));

        /// <summary>
        /// Each of these is looked up again on every read, so a change of TabIndex switches all of
        /// them at once.
        /// </summary>
        ExDirectory CurrentDirectory => manager.currentDirectory[TabIndex];
        Stock Stock => manager.stock[TabIndex];
        Favorite Favorite => manager.favorite[TabIndex];

        /// <summary>
        /// The list that the main panel shows in the current mode.
        /// </summary>
        DirectoryBase ShownList
        {
            get
            {
                // Every mode other than Favorite and History shows the folder, including any mode
                // the settings give at start.
                if (Mode == EnumMode.Favorite) return Favorite;
                if (Mode == EnumMode.History) return manager.history[TabIndex];
                return CurrentDirectory;
            }
        }

        /// <summary>
        /// Read anew from ShownList each time, so a change of mode or tab only shows once Refresh
        /// raises the change.
        /// </summary>
        public ObservableCollection<FDInfo> FDInfos => ShownList.FDInfos;
        public ObservableCollection<FDInfo> StockFDInfos => Stock.FDInfos;
        /// <summary>
        /// A new AddressBar is built from the current path on every read.
        /// </summary>
        public ObservableCollection<AddressBarItem> AddressBarItems => new AddressBar(CurrentDirectory.FullPath).items;
        public string CurrentPath => CurrentDirectory.FullPath;
        public Setting Setting => manager.setting;
        /// <summary>
        /// The sample patterns and replacements that Up and Down step through in the bulk-rename
        /// boxes.
        /// </summary>
        public RegexSamplesManager RegexSamplesManager { get; } = new RegexSamplesManager();

        /// <summary>
        /// Tells the view that the lists may have changed; ExDirectory.Update replaces FDInfos with
        /// a new collection.
        /// </summary>
        void Refresh()
        {
            RaisePropertyChanged(nameof(FDInfos));
            RaisePropertyChanged(nameof(StockFDInfos));
            RaisePropertyChanged(nameof(AddressBarItems));
            RaisePropertyChanged(nameof(CurrentPath));
            RaisePropertyChanged(nameof(TabText));
            // TypedKeys is raised here too, because nextShortcut changes without going through a
            // setter.
            RaisePropertyChanged(nameof(TypedKeys));
        }
        #endregion

        #region State
        private EnumMode _mode;
        public EnumMode Mode
        {
            get { return _mode; }
            // Refresh follows, so FDInfos rebinds to the new mode's list.
            private set { SetProperty(ref _mode, value); Refresh(); }
        }

        private EnumStatus _status = EnumStatus.None;
        public EnumStatus Status
        {
            get { return _status; }
            private set { SetProperty(ref _status, value); }
        }

        /// <summary>
        /// F6 cycles this through the integer values 0, 1, 2 and back to 0.
        /// </summary>
        private EnumIndicatePanel _indicatePanel = EnumIndicatePanel.Both;
        public EnumIndicatePanel IndicatePanel
        {
            get { return _indicatePanel; }
            private set { SetProperty(ref _indicatePanel, value); }
        }

        private string _keyBuffer = string.Empty;
        public string KeyBuffer
        {
            get { return _keyBuffer; }
            // TypedKeys is derived from the buffer, so it must be raised along with it.
            private set { SetProperty(ref _keyBuffer, value); RaisePropertyChanged(nameof(TypedKeys)); }
        }
        /// <summary>
        /// The typed keys, after the key that waits for them when there is one.
        /// </summary>
        public string TypedKeys => nextShortcut is null ? KeyBuffer : $"{nextShortcutName}: {KeyBuffer}";

        private string _errorMessage = string.Empty;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            private set { SetProperty(ref _errorMessage, value); }
        }
        void ShowErrorMessage(string m)
        {
            // The message is set and cleared at once, so the view has to act on the change
            // notification itself; because the value at rest is empty, showing the same message
            // twice still raises a change each time.
            ErrorMessage = m;
            ErrorMessage = string.Empty;
        }

        private bool _isFullScreen;
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            private set { SetProperty(ref _isFullScreen, value); }
        }

        /// <summary>
        /// F12 sets false then true, so that true raises a change even if it was already true.
        /// </summary>
        private bool _isMinimize;
        public bool IsMinimize
        {
            get { return _isMinimize; }
            private set { SetProperty(ref _isMinimize, value); }
        }

        private double _scrollPosition = 0;
        public double ScrollPosition
        {
            get { return _scrollPosition; }
            // Public so that the view can write back where it scrolled; the scroll keys add or
            // take 100 from it, or 300 with Shift.
            set { SetProperty(ref _scrollPosition, value); }
        }
        public Action ResetScrollPositionCallback { get; }

        private Action _openSettingWindow;
        /// <summary>
        /// Set to open the settings window; runs when it closes, applies the settings and clears
        /// itself so that it can be set again.
        /// </summary>
        public Action OpenSettingWindow
        {
            get { return _openSettingWindow; }
            private set { SetProperty(ref _openSettingWindow, value); }
        }

        /// <summary>
        /// Same pattern as OpenSettingWindow: once the window closes the action clears itself, so
        /// the next F5 raises a change again.
        /// </summary>
        private Action _openHelpWindow;
        public Action OpenHelpWindow
        {
            get { return _openHelpWindow; }
            private set { SetProperty(ref _openHelpWindow, value); }
        }

        private bool _isBeforeTextSelect;
        /// <summary>
        /// True asks the view to put focus on the pattern box; Ctrl+B and clicks set it, and Escape
        /// and Enter clear it.
        /// </summary>
        public bool IsBeforeTextSelect
        {
            get { return _isBeforeTextSelect; }
            private set { SetProperty(ref _isBeforeTextSelect, value); }
        }

        private bool _isAfterTextSelect;
        public bool IsAfterTextSelect
        {
            get { return _isAfterTextSelect; }
            private set { SetProperty(ref _isAfterTextSelect, value); }
        }

        private string _beforeText = string.Empty;
        /// <summary>
        /// The regex pattern that Stock.RegReplace applies to the stock's entries; AfterText is its
        /// replacement.
        /// </summary>
        public string BeforeText
        {
            get { return _beforeText; }
            set { SetProperty(ref _beforeText, value); }
        }

        private string _afterText = string.Empty;
        public string AfterText
        {
            get { return _afterText; }
            set { SetProperty(ref _afterText, value); }
        }
        #endregion

        #region Callbacks of the view
        /// <summary>
        /// All of these are set in the constructor and only read by the view.
        /// </summary>
        public Action<KeyEventArgs> KeyDown { get; }
        public Action<string> ClickCallBack { get; }
        public Action<DependencyObject, string> DoDragCallBack { get; }
        public Action<string[]> StockDropCallback { get; }
        public Action<string[]> FolderDropCallback { get; }
        public Action<string> RenameCallBack { get; }
        public Action<int> ClickTextBox { get; }

        private DelegateCommand _sidePanelCommand;
        /// <summary>
        /// The side panel buttons: their mode, or the settings or help window.
        /// </summary>
        public DelegateCommand SidePanelCommand
        {
            get
            {
                // Created on first use; each button's parameter must be an EnumMode value. Setting
                // and Help open windows through ChangeMode instead of changing the mode.
                return _sidePanelCommand ?? (_sidePanelCommand = new DelegateCommand(p => ChangeMode((EnumMode)p)));
            }
        }
        #endregion

        #region Keys
        void OnKeyDown(KeyEventArgs e)
        {
            // Keys with Alt (Alt+F4) are left to the window.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt)) return;
            // Run adds error display and Refresh to every key handled here.
            Run(() =>
            {
                // While a text box has focus, typing belongs to the box, so no shortcuts are built
                // from keys there.
                if (Keyboard.FocusedElement is TextBox textBox)
                {
                    // Typed keys go to the box; only the keys that end it are taken here.
                    e.Handled = OnKeyDownInTextBox(e.Key, textBox);
                }
                else
                {
                    // Every key outside a text box is marked handled, so WPF does not also act on
                    // it.
                    e.Handled = true;
                    // Ctrl comes first, so Ctrl+Shift keys go to OnControlKeyDown with shift set.
                    if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control)) OnControlKeyDown(e.Key, Keyboard.Modifiers.HasFlag(ModifierKeys.Shift));
                    else OnPlainKeyDown(e.Key, Keyboard.Modifiers.HasFlag(ModifierKeys.Shift));
                }
            });
        }

        /// <summary>
        /// Runs what a key, a click or a drop asks; a failure (a folder that can't be read, say)
        /// shows its message and leaves the view where it was.
        /// </summary>
        void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
            // Refresh runs after a failure as well, so the view matches whatever state the action
            // left behind.
            Refresh();
        }

        /// <summary>
        /// Returns true only for the keys it consumed; false lets the box handle the key normally.
        /// </summary>
        bool OnKeyDownInTextBox(Key key, TextBox textBox)
        {
            // These names must match the names of the view's pattern and replacement boxes.
            if (textBox.Name == "BeforeTextBox" || textBox.Name == "AfterTextBox")
            {
                if (key == Key.Escape) { IsBeforeTextSelect = false; IsAfterTextSelect = false; }
                else if (key == Key.Up || key == Key.Down)
                {
                    // Up steps back and Down forward through the samples; keeping the index in
                    // range is RegexSamplesManager's job. Both boxes are then loaded from the
                    // sample.
                    RegexSamplesManager.SelectedSample += key == Key.Up ? -1 : 1;
                    BeforeText = RegexSamplesManager.GetSelectedRegexSample().Pattern;
                    AfterText = RegexSamplesManager.GetSelectedRegexSample().Replacement;
                }
                else if (key == Key.Return && textBox.Name == "BeforeTextBox") { IsBeforeTextSelect = false; IsAfterTextSelect = true; }
                else if (key == Key.Return)
                {
                    IsAfterTextSelect = false;
                    // Enter in the replacement box applies the pattern to the stock; the folder is
                    // then read again so that it shows the new names.
                    if (!Stock.RegReplace(BeforeText, AfterText)) ShowErrorMessage("一括リネームできませんでした。");
                    CurrentDirectory.Update();
                }
                else return false;
                return true;
            }
            // Keys typed in any other box are left alone unless a rename is open.
            if (renamingFDInfo is null) return false;
            if (key == Key.Return)
            {
                // renameIndividual makes the repeat's diff with this box's mode; the mode recorded
                // before comes back when nothing was renamed.
                var previous = (RepeatRename.PreviousSelectMode, RepeatRename.PreviousSelectModeIsByName);
                (RepeatRename.PreviousSelectMode, RepeatRename.PreviousSelectModeIsByName) = (renameSelectMode, renameByName);
                // Must be cleared before SetRenameMode, because OnRename has to set it during that
                // call for the check that follows to mean anything.
                renamed = false;
                // The behaviour hands the box's text to RenameCallBack when the entry is
                // DuringRename.
                SetRenameMode(EnumNameSelectMode.DuringRename);
                // A failed or empty rename puts back what a rename done earlier had recorded, so
                // that Ctrl+T repeats that rename.
                if (!renamed) (RepeatRename.PreviousSelectMode, RepeatRename.PreviousSelectModeIsByName) = previous;
                EndRename();
                CurrentDirectory.Update();
            }
            // The folder is read again, so the row drops the cancelled text.
            else if (key == Key.Escape) { EndRename(); CurrentDirectory.Update(); }
            else return false;
            return true;
        }

        void OnPlainKeyDown(Key key, bool shift)
        {
            // Key.A to Key.Z are contiguous, and their names are the capital letters; without
            // Shift a letter is added in lower case, so "a" and "A" are different shortcuts.
            if (key >= Key.A && key <= Key.Z)
            {
                string letter = key.ToString();
                KeyBuffer += shift ? letter : letter.ToLower();
                ProcessKeyBuffer();
            }
            else if (!shift && (key >= Key.D0 && key <= Key.D9 || key >= Key.NumPad0 && key <= Key.NumPad9))
            {
                // Key - Key.D0 gives the digit: Key.D7 gives "7" and Key.NumPad7 also gives "7".
                // Shift with a digit is excluded, so shifted symbols add nothing.
                KeyBuffer += key >= Key.NumPad0 ? (key - Key.NumPad0).ToString() : (key - Key.D0).ToString();
                ProcessKeyBuffer();
            }
            else if (key == Key.OemPeriod || key == Key.Decimal)
            {
                KeyBuffer += ".";
                ProcessKeyBuffer();
            }
            else if (key == Key.Back)
            {
                // Backspace removes the last typed key; with nothing typed, and in Folder mode
                // only, it goes back to the previous folder.
                if (KeyBuffer.Length > 0) KeyBuffer = KeyBuffer.Substring(0, KeyBuffer.Length - 1);
                else if (Mode == EnumMode.Folder) CurrentDirectory.ChangePrevDirectory();
            }
            else if (key == Key.Home) OpenFolder(manager.setting.homePath);
            else if (key == Key.Delete && CurrentDirectory.FDInfos.Any(x => x.IsSelect))
            {
                // Deletes the selected entries of the folder, clears their selection, and reads
                // the folder again.
                CurrentDirectory.DeleteSelectedFD();
                CurrentDirectory.AllFDInfoIsSelectToFalse();
                CurrentDirectory.Update();
            }
            else if (key == Key.Return) OnEnter();
            else if (key == Key.Escape) OnEscape();
            else if (key == Key.OemPlus) ScrollPosition += shift ? 300 : 100;
            else if (key == Key.Oem1) ScrollPosition -= shift ? 300 : 100;
            else if (key == Key.F1) ChangeMode(EnumMode.Folder);
            else if (key == Key.F2) ChangeMode(EnumMode.Favorite);
            else if (key == Key.F3) ChangeMode(EnumMode.History);
            else if (key == Key.F4) ChangeMode(EnumMode.Setting);
            else if (key == Key.F5) ChangeMode(EnumMode.Help);
            else if (key == Key.F6) IndicatePanel = (EnumIndicatePanel)(((int)IndicatePanel + 1) % 3);
            else if (key == Key.F11) IsFullScreen = !IsFullScreen;
            else if (key == Key.F12) { IsMinimize = false; IsMinimize = true; }
            else if ((key == Key.Up || key == Key.Down) && IsSortDone()) MoveSelected(key == Key.Up);
        }

        /// <summary>
        /// Tests with Shift come before the same key without it (O, A and C); moving them after
        /// would make the plain branch take both.
        /// </summary>
        void OnControlKeyDown(Key key, bool shift)
        {
            // ResetInput runs first, so that no status or typed keys carry over to the other tab;
            // Ctrl+1 gives TabIndex 0.
            if (key >= Key.D1 && key <= Key.D5) { ResetInput(); TabIndex = key - Key.D1; }
            else if (key >= Key.NumPad1 && key <= Key.NumPad5) { ResetInput(); TabIndex = key - Key.NumPad1; }
            else if (key == Key.S) StartStatus(shift ? EnumStatus.AddStockRangeFrom : EnumStatus.AddStockMultiple);
            else if (key == Key.R) StartStatus(shift ? EnumStatus.RemoveStockRangeFrom : EnumStatus.RemoveStockMultiple);
            else if (key == Key.F) StartStatus(shift ? EnumStatus.AddFavoriteRangeFrom : EnumStatus.AddFavoriteMultiple);
            else if (key == Key.G) StartStatus(shift ? EnumStatus.RemoveFavoriteRangeFrom : EnumStatus.RemoveFavoriteMultiple);
            else if (key == Key.D) StartStatus(shift ? EnumStatus.DeleteRangeFrom : EnumStatus.DeleteMultiple);
            else if (key == Key.J) StartStatus(shift ? EnumStatus.SortMultipleSelectInStock : EnumStatus.SortSelectInStock);
            else if (key == Key.K) StartStatus(EnumStatus.SortRangeSelectedFromInStock);
            else if (key == Key.L) StartStatus(shift ? EnumStatus.SortMultipleSelectInFavorite : EnumStatus.SortSelectInFavorite);
            else if (key == Key.U) StartStatus(EnumStatus.SortRangeSelectedFromInFavorite);
            else if (key == Key.T) StartStatus(shift ? EnumStatus.RepeatRenameMultiple : EnumStatus.RepeatRename);
            else if (key == Key.M) StartStatus(shift ? EnumStatus.SelectRangeFrom : EnumStatus.MultipleSelect);
            else if (key == Key.E) TakeNextShortcut(shift ? "Ctrl+Shift+E" : "Ctrl+E", acc => BeginRename(acc, true, shift ? EnumNameSelectMode.SelectFirst : EnumNameSelectMode.SelectEnd));
            else if (key == Key.X) TakeNextShortcut(shift ? "Ctrl+Shift+X" : "Ctrl+X", acc => BeginRename(acc, false, shift ? EnumNameSelectMode.SelectFirst : EnumNameSelectMode.SelectEnd));
            else if (key == Key.W) TakeNextShortcut(shift ? "Ctrl+Shift+W" : "Ctrl+W", acc => BeginRename(acc, !shift, EnumNameSelectMode.SelectAll));
            else if (key == Key.O && shift) TakeNextShortcut("Ctrl+Shift+O", acc => { if (!ShownList.OpenExplorerByAcceralator(acc)) ShowErrorMessage("開けませんでした。"); });
            else if (key == Key.O) TakeNextShortcut("Ctrl+O", acc => ShownList.OpenWithByAcceralator(acc, manager));
            else if (key == Key.N) { CurrentDirectory.CreateDirectory(); CurrentDirectory.Update(); }
            else if (key == Key.A && shift) Stock.AddSelectedFD(ShownList);
            else if (key == Key.A) Stock.AddAll(ShownList);
            else if (key == Key.Q) Stock.RemoveAll();
            else if (key == Key.Delete) { CurrentDirectory.DeleteAll(); CurrentDirectory.Update(); }
            else if (key == Key.P) CopyOrMoveInto(Stock.FDInfos.Select(x => x.FullPath).ToArray(), () =>
            {
                // The paths are checked by CopyOrMoveInto first; the manager's favourites of every
                // tab are passed along with the stock.
                if (shift) CurrentDirectory.FDMove(Stock, manager.favorite);
                else CurrentDirectory.FDCopy(Stock, manager.favorite);
            });
            else if (key == Key.B)
            {
                IsAfterTextSelect = false;
                IsBeforeTextSelect = false;
                // Set false then true, so that the view gets a change and focuses the pattern box
                // even if it was already selected.
                IsBeforeTextSelect = true;
            }
            else if (key == Key.C && shift) Clipboard.SetText(ShownList.GetFDInfosStrings());
            else if (key == Key.C) ShownList.CopyPath();
            else if (key == Key.V && Clipboard.ContainsFileDropList())
            {
                // Only a file list on the clipboard is taken; its paths go through the same checks
                // as a drop.
                var files = Clipboard.GetFileDropList();
                CopyOrMoveInto(files.Cast<string>().ToArray(), () => CurrentDirectory.PasteFromClipboard(files));
            }
        }

        void OnEnter()
        {
            // Enter always drops typed keys and any waiting action.
            KeyBuffer = string.Empty;
            nextShortcut = null;
            // Enter steps through the sort statuses: picking several entries ends in SortDone,
            // where Up and Down move them; Enter there clears the selections and ends the status.
            if (Status == EnumStatus.SortMultipleSelectInStock) Status = EnumStatus.SortDoneSelectInStock;
            else if (Status == EnumStatus.SortMultipleSelectInFavorite) Status = EnumStatus.SortDoneSelectInFavorite;
            else if (IsSortDone()) { Stock.AllFDInfoIsSelectToFalse(); Favorite.AllFDInfoIsSelectToFalse(); Status = EnumStatus.None; }
            else if (Status.ToString().EndsWith("Multiple") || Status == EnumStatus.MultipleSelect) Status = EnumStatus.None;
        }

        void OnEscape()
        {
            ResetInput();
            IsBeforeTextSelect = false;
            IsAfterTextSelect = false;
            // Escape clears the selection in all four lists of the shown tab, not only in the one
            // shown.
            CurrentDirectory.AllFDInfoIsSelectToFalse();
            Stock.AllFDInfoIsSelectToFalse();
            Favorite.AllFDInfoIsSelectToFalse();
            manager.history[TabIndex].AllFDInfoIsSelectToFalse();
        }

        void ResetInput()
        {
            Status = EnumStatus.None;
            KeyBuffer = string.Empty;
            nextShortcut = null;
        }

        /// <summary>
        /// Every status starts from clean input; the selection of the list it works on is cleared
        /// first.
        /// </summary>
        void StartStatus(EnumStatus status)
        {
            ResetInput();
            // The favourite statuses act on the list of Favorite mode.
            if (status.ToString().Contains("Favorite") && !status.ToString().StartsWith("Add")) Mode = EnumMode.Favorite;
            if (IsStockStatus(status)) Stock.AllFDInfoIsSelectToFalse();
            if (status.ToString().StartsWith("Sort") && Mode == EnumMode.Favorite) Favorite.AllFDInfoIsSelectToFalse();
            Status = status;
        }

        /// <summary>
        /// ResetInput also sets Status to None, so the waiting action always gets a shortcut of the
        /// shown list.
        /// </summary>
        void TakeNextShortcut(string name, Action<string> action)
        {
            ResetInput();
            nextShortcutName = name;
            nextShortcut = action;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: RemoveStockMultiple and SortSelectInStock are stock
        /// statuses, but AddStockMultiple is not, since its entries come from the shown list.
        /// </summary>
        static bool IsStockStatus(EnumStatus status) =>
            status.ToString().StartsWith("RemoveStock") || status.ToString().StartsWith("Sort") && status.ToString().EndsWith("InStock");

        bool IsSortDone() => Status == EnumStatus.SortDoneSelectInStock || Status == EnumStatus.SortDoneSelectInFavorite;

        void MoveSelected(bool up)
        {
            // Up and Down move the selection in the stock when the sort was begun for the stock,
            // and in the favourites otherwise.
            StockAndFavorite list = Status == EnumStatus.SortDoneSelectInStock ? Stock : Favorite;
            if (up) list.UpSelectedFD();
            else list.DownSelectedFD();
        }

        void ChangeMode(EnumMode mode)
        {
            if (mode == EnumMode.Setting)
            {
                // Setting and Help never become the Mode; the view opens a window, and the action
                // runs when it closes, applies the settings and clears itself so that the next F4
                // raises a change again.
                OpenSettingWindow = () => { manager.SetSetting(); OpenSettingWindow = null; };
                return;
            }
            if (mode == EnumMode.Help)
            {
                OpenHelpWindow = () => OpenHelpWindow = null;
                return;
            }
            ResetInput();
            Mode = mode;
        }
        #endregion

        #region Shortcuts
        /// <summary>
        /// Acts on the typed keys once they equal a shortcut: digits name an address-bar folder, a
        /// final "." the parent, letters an entry of the target list (the stock's uppercase ones in
        /// the stock statuses). Keys that match nothing are dropped once they are as long as the
        /// list's shortcuts.
        /// </summary>
        void ProcessKeyBuffer()
        {
            // An all-digit buffer is always an address-bar shortcut, never a list entry's.
            if (KeyBuffer.All(char.IsDigit))
            {
                var items = AddressBarItems;
                var item = items.FirstOrDefault(x => x.Acceralator == KeyBuffer);
                if (item is not null) { KeyBuffer = string.Empty; OpenFolder(item.FullPath); }
                else if (KeyBuffer.Length >= items.Max(x => x.Acceralator.Length)) KeyBuffer = string.Empty;
                return;
            }
            // A "." typed after anything drops the rest and opens the current folder's parent,
            // whatever the mode or status.
            if (KeyBuffer.EndsWith("."))
            {
                KeyBuffer = string.Empty;
                if (CurrentDirectory.GetFullPathByAcceralator(".", out string parent)) OpenFolder(parent);
                return;
            }

            // The stock is the target only for stock statuses with no action waiting; otherwise
            // the shown list is.
            bool inStock = nextShortcut is null && IsStockStatus(Status);
            DirectoryBase list = inStock ? Stock : ShownList;
            if (!list.FDInfos.Any(x => (inStock ? x.AcceralatorInStockPanel : x.Acceralator) == KeyBuffer))
            {
                // Keys that match no entry yet are kept until they reach the list's shortcut
                // length: with a length of 2, "a" waits and "ab" with no match is dropped.
                if (KeyBuffer.Length >= list.AcceralatorDigit) KeyBuffer = string.Empty;
                return;
            }
            string acc = KeyBuffer;
            KeyBuffer = string.Empty;
            if (nextShortcut is not null)
            {
                // The waiting action is cleared before it runs, so a failure inside it doesn't
                // leave it waiting, and the action may set a new one.
                var action = nextShortcut;
                nextShortcut = null;
                action(acc);
            }
            else
            {
                ActOnShortcut(list, acc);
            }
        }

        void ActOnShortcut(DirectoryBase list, string acc)
        {
            switch (Status)
            {
                // With no status, a shortcut opens its entry.
                case EnumStatus.None: Open(list, acc); break;
                case EnumStatus.AddStockMultiple: Stock.AddByAcceralator(list, acc); break;
                case EnumStatus.AddFavoriteMultiple: Favorite.AddByAcceralator(list, acc); break;
                case EnumStatus.RemoveStockMultiple: Stock.Remove(acc); break;
                case EnumStatus.RemoveFavoriteMultiple: Favorite.Remove(acc); break;
                // Deleting only works on the folder; the status stays, so more entries can be
                // deleted until Enter or Escape.
                case EnumStatus.DeleteMultiple:
                    if (list == CurrentDirectory) { CurrentDirectory.Delete(acc); CurrentDirectory.Update(); }
                    break;
                case EnumStatus.RepeatRename:
                case EnumStatus.RepeatRenameMultiple:
                    if (list == CurrentDirectory) { CurrentDirectory.RepeatRenameByAcceralator(acc); CurrentDirectory.Update(); }
                    // RepeatRename ends after one entry; RepeatRenameMultiple stays for more.
                    if (Status == EnumStatus.RepeatRename) Status = EnumStatus.None;
                    break;
                case EnumStatus.MultipleSelect:
                case EnumStatus.SortMultipleSelectInStock:
                case EnumStatus.SortMultipleSelectInFavorite:
                    // The status stays, so several entries can be picked one after another until
                    // Enter.
                    list.SelectFileOrDirectory(acc);
                    break;
                case EnumStatus.SortSelectInStock:
                case EnumStatus.SortSelectInFavorite:
                    list.SelectFileOrDirectory(acc);
                    // A single pick goes straight to the matching SortDone status, where Up and
                    // Down move that entry.
                    Status = Status == EnumStatus.SortSelectInStock ? EnumStatus.SortDoneSelectInStock : EnumStatus.SortDoneSelectInFavorite;
                    break;
                // A range: its first entry alone selected, then SelectRange to its last.
                case EnumStatus.AddStockRangeFrom:
                case EnumStatus.AddFavoriteRangeFrom:
                case EnumStatus.RemoveStockRangeFrom:
                case EnumStatus.RemoveFavoriteRangeFrom:
                case EnumStatus.DeleteRangeFrom:
                case EnumStatus.SortRangeSelectedFromInStock:
                case EnumStatus.SortRangeSelectedFromInFavorite:
                    list.AllFDInfoIsSelectToFalse();
                    list.SelectFileOrDirectory(acc);
                    // The next shortcut ends the range: it then reaches the default branch below
                    // with the "RangeTo" status.
                    Status = RangeTo(Status);
                    break;
                case EnumStatus.SortDoneSelectInStock:
                case EnumStatus.SortDoneSelectInFavorite:
                    // While sorting is done, shortcuts do nothing; only Up, Down, Enter and Escape
                    // act.
                    break;
                // The range runs from the entry just picked; the entries picked before stay.
                case EnumStatus.SelectRangeFrom:
                    selectRangeFrom = acc;
                    list.FDInfos.First(x => x.Acceralator == acc).IsSelect = true;
                    Status = EnumStatus.SelectRangeTo;
                    break;
                case EnumStatus.SelectRangeTo:
                    int fromIndex = list.FDInfos.ToList().FindIndex(x => x.Acceralator == selectRangeFrom);
                    int toIndex = list.FDInfos.ToList().FindIndex(x => x.Acceralator == acc);
                    // Works in either order: from index 5 to index 2 selects entries 2, 3, 4 and
                    // 5.
                    for (int i = Math.Min(fromIndex, toIndex); i <= Math.Max(fromIndex, toIndex); i++) list.FDInfos[i].IsSelect = true;
                    Status = EnumStatus.None;
                    break;
                default:
                    // Every "RangeTo" status arrives here; SelectRange marks entries from the
                    // first pick to this one.
                    list.SelectRange(acc);
                    ActOnRange(list);
                    break;
            }
        }

        static EnumStatus RangeTo(EnumStatus from)
        {
            if (from == EnumStatus.SortRangeSelectedFromInStock) return EnumStatus.SortRangeSelectedToInStock;
            if (from == EnumStatus.SortRangeSelectedFromInFavorite) return EnumStatus.SortRangeSelectedToInFavorite;
            // Depends on EnumStatus declaring each remaining "RangeFrom" value directly before its
            // "RangeTo"; the two sort ranges are mapped by name.
            return from + 1;
        }

        /// <summary>
        /// The range is selected: the status's operation takes the selected entries.
        /// </summary>
        void ActOnRange(DirectoryBase list)
        {
            switch (Status)
            {
                case EnumStatus.AddStockRangeTo: Stock.AddSelectedFD(list); break;
                case EnumStatus.AddFavoriteRangeTo: Favorite.AddSelectedFD(list); break;
                case EnumStatus.RemoveStockRangeTo: Stock.RemoveSelectedFD(); break;
                case EnumStatus.RemoveFavoriteRangeTo: Favorite.RemoveSelectedFD(); break;
                case EnumStatus.DeleteRangeTo:
                    // Only entries of the folder are deleted, but the selection is cleared
                    // whichever list it was in.
                    if (list == CurrentDirectory) CurrentDirectory.DeleteSelectedFD();
                    list.AllFDInfoIsSelectToFalse();
                    CurrentDirectory.Update();
                    break;
                // A sort range keeps its selection and goes to SortDone; return skips the reset to
                // None below.
                case EnumStatus.SortRangeSelectedToInStock: Status = EnumStatus.SortDoneSelectInStock; return;
                case EnumStatus.SortRangeSelectedToInFavorite: Status = EnumStatus.SortDoneSelectInFavorite; return;
            }
            Status = EnumStatus.None;
        }

        /// <summary>
        /// A folder opens in Folder mode; a file opens with its program, and it and its folder go
        /// to the history.
        /// </summary>
        void Open(DirectoryBase list, string acc)
        {
            // A shortcut with no path does nothing.
            if (list.GetFullPathByAcceralator(acc, out string fullPath)) OpenFolder(fullPath);
        }

        /// <summary>
        /// A folder opened from another mode shows Folder mode, with the status and typed keys
        /// reset as F1 does.
        /// </summary>
        void OpenFolder(string fullPath)
        {
            CurrentDirectory.ChangeDirectoryOrOpenFileByFullPath(fullPath);
            // The mode changes only if the folder actually became this path; a file opens in its
            // program and leaves both the folder and the mode as they were.
            if (CurrentDirectory.FullPath == fullPath && Mode != EnumMode.Folder) ChangeMode(EnumMode.Folder);
        }
        #endregion

        #region Rename
        void BeginRename(string acc, bool byName, EnumNameSelectMode mode)
        {
            // Renames act only in Folder mode, where the shortcut that was matched belongs to
            // CurrentDirectory, so First finds its entry.
            if (Mode != EnumMode.Folder) return;
            renamingFDInfo = CurrentDirectory.FDInfos.First(x => x.Acceralator == acc);
            renameByName = byName;
            renameSelectMode = mode;
            SetRenameMode(mode);
        }

        void SetRenameMode(EnumNameSelectMode mode)
        {
            // byName picks which of the entry's two boxes the mode goes to.
            if (renameByName) renamingFDInfo.NameSelectMode = mode;
            else renamingFDInfo.ExtentionSelectMode = mode;
        }

        void EndRename()
        {
            // Closing the box before dropping the entry; EndRename needs renamingFDInfo still set.
            SetRenameMode(EnumNameSelectMode.NotSelect);
            renamingFDInfo = null;
        }

        void OnRename(string text)
        {
            try
            {
                // renameIndividual reports whether a rename was done; a failure leaves renamed
                // false, so the earlier repeat mode comes back.
                renamed = CurrentDirectory.renameIndividual(text);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// 0: the pattern box was clicked, 1: the replacement box; 2 (a box was left) changes
        /// nothing, Ctrl+B opens the boxes again.
        /// </summary>
        void OnClickTextBox(int box)
        {
            // Picking one box deselects the other, so only one of them holds focus.
            if (box == 0) { IsAfterTextSelect = false; IsBeforeTextSelect = true; }
            else if (box == 1) { IsBeforeTextSelect = false; IsAfterTextSelect = true; }
        }
        #endregion

        #region Copy and move
        /// <summary>
        /// Files dropped on the folder list are copied there, or moved with Shift held; the list's
        /// own entry dropped back onto it does nothing.
        /// </summary>
        void OnFolderDrop(string[] files)
        {
            // Dropping the dragged entry back onto its own list is ignored.
            if (files.Contains(draggedPath)) return;
            // Only Shift alone moves; Shift with any other modifier copies.
            bool move = Keyboard.Modifiers == ModifierKeys.Shift;
            CopyOrMoveInto(files, () =>
            {
                if (move) CurrentDirectory.FDMove(files);
                else CurrentDirectory.FDCopy(files);
            });
        }

        /// <summary>
        /// Refused when a folder among the paths is the shown folder or one above it, or an entry of
        /// the same name already lies in it. Ctrl+P, Ctrl+V and the drops all come through here.
        /// </summary>
        void CopyOrMoveInto(string[] fullPathes, Action copyOrMove)
        {
            // Both checks run before any file is touched; a refusal shows a message and changes
            // nothing.
            if (CurrentDirectory.IsSubDirectory(fullPathes))
            {
                ShowErrorMessage("コピー先がコピー元のフォルダの中にあります。");
                return;
            }
            if (CurrentDirectory.IsExistsSameNameFD(fullPathes))
            {
                ShowErrorMessage("同じ名前のファイル、フォルダがあります。");
                return;
            }
            copyOrMove();
            // The folder is read again, so that the copied or moved entries show up.
            CurrentDirectory.Update();
        }
        #endregion
    }
}
