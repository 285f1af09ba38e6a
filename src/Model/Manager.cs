/*
 * Holds the app's model state for five tabs: per tab a current directory, a stock, favorites and a
 * history, plus settings and the external program list. The constructor picks the save file path
 * and calls Load to fill the settings and the four per-tab lists. It then builds ExeManager from
 * the start count and saved program paths, bumps the count, and cross-wires rename, history and
 * delete events between the lists. Save writes the same state back as XML in the layout Load
 * reads.
 */
using StockFiler.ViewModels;
using StockFiler_MVVM.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Windows.Storage;

namespace StockFiler_MVVM.Model {
    internal class Manager {
        /// <summary>
        /// The tab count. Load adds exactly this many entries to each per-tab list, and the
        /// constructor's wiring loops index the lists by it.
        /// </summary>
        const int TAB_NUM = 5;

        string saveFileName;

        /// <summary>
        /// 設定
        /// </summary>
        public Setting setting;
        /// <summary>
        /// カレントディレクトリ
        /// </summary>
        public List<ExDirectory> currentDirectory;
        /// <summary>
        /// ストック
        /// </summary>
        public List<Stock> stock;
        /// <summary>
        /// お気に入り
        /// </summary>
        public List<Favorite> favorite;
        /// <summary>
        /// 履歴
        /// </summary>
        public List<History> history;
        /// <summary>
        /// フォルダキャッシュ
        /// </summary>
        public List<ExDirectory> cacheDirectory;
        /// <summary>
        /// 外部ソフトの情報
        /// </summary>
        public ExeManager exeManager;
        /// <summary>
        /// 保存されていた外部ソフトのパス (Load reads them before ExeManager exists)
        /// </summary>
        List<string> savedExePathes = new List<string>();

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Manager() {
            //エクスプローラに表示されるXMLファイルの保存先
            try {
                // Uses the package's local folder when ApplicationData can be read. If that
                // throws, the file falls back to save.xml relative to the working directory.
                saveFileName = $"{ApplicationData.Current.LocalFolder.Path}\\save.xml";
            }
            catch {
                saveFileName = "save.xml";
            }
            //必要なものの作成
            setting = new Setting();
            currentDirectory = new List<ExDirectory>();
            stock = new List<Stock>();
            favorite = new List<Favorite>();
            history = new List<History>();
            cacheDirectory = new List<ExDirectory>();

            // Must run before ExeManager and the wiring loops, because it adds the five entries
            // per list and reads startCount and the saved program paths.
            Load();//セーブデータを読み込む
            
            // The first start (count 0) detects the default programs; later starts take the saved
            // ones.
            exeManager = new ExeManager(setting.startCount);//実行ファイルの管理クラス作成
            // Saved paths go through the same existence and duplicate checks as detected ones, so
            // programs that are missing drop out quietly.
            foreach (string path in savedExePathes) {
                exeManager.AddWithoutException(path);
            }
            // Incremented only after ExeManager has seen it, so the first start passes 0; Save
            // later writes the incremented value.
            setting.startCount++;//起動回数

            //カレント・ストック・お気に入り・履歴の間でリネームを通知し合い、
            //カレントからの履歴追加と削除を受け取る
            for (int i = 0; i < TAB_NUM; ++i) {
                // Each kind of list forwards renames to every list of the other three kinds, never
                // to its own kind. A stock rename reaches all five current directories, favorites
                // and histories, but no other stock. Every current directory's history requests go
                // to all five histories.
                for (int j = 0; j < TAB_NUM; ++j) {
                    currentDirectory[i].NameChanged += favorite[j].OnNameChanged;
                    currentDirectory[i].NameChanged += stock[j].OnNameChanged;
                    currentDirectory[i].NameChanged += history[j].OnNameChanged;
                    currentDirectory[i].OnAddHistory += history[j].Add;
                    currentDirectory[i].OnDelete += OnDeleteFD;
                    stock[i].NameChanged += currentDirectory[j].OnNameChanged;
                    stock[i].NameChanged += favorite[j].OnNameChanged;
                    stock[i].NameChanged += history[j].OnNameChanged;
                    favorite[i].NameChanged += currentDirectory[j].OnNameChanged;
                    favorite[i].NameChanged += stock[j].OnNameChanged;
                    favorite[i].NameChanged += history[j].OnNameChanged;
                    history[i].NameChanged += currentDirectory[j].OnNameChanged;
                    history[i].NameChanged += stock[j].OnNameChanged;
                    history[i].NameChanged += favorite[j].OnNameChanged;
                }
            }

        }

        /// <summary>
        /// Drops a deleted path from every stock and favorite; histories are left as they are.
        /// </summary>
        public void OnDeleteFD(string fullPath) {
            for (int i = 0; i < stock.Count; ++i) {
                stock[i].RemoveByFullPath(fullPath);
            }
            for (int i = 0; i < favorite.Count; ++i) {
                favorite[i].RemoveByFullPath(fullPath);
            }
        }

        #endregion


        #region 設定ファイルの入出力

        /// <summary>
        /// Writes Root containing Setting (mode, home, five FirstPath and five HistoryExtention
        /// values) and Favorite and History, each holding one TabN element per tab with FilePathN
        /// children. Root also holds startCount and ExePath/path entries. The method returns false
        /// only if writing the file throws.
        /// </summary>
        public bool Save() {
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "true"));
            XElement rootElement = new XElement("Root");

            XElement settingElement = new XElement("Setting");

            settingElement.Add(new XElement("FirstMode", setting.firstMode));//初期モード
            settingElement.Add(new XElement("HomePath", setting.homePath));//ホーム
            //各タブにカレントがどこを表示していたか
            for (int i = 0; i < TAB_NUM; ++i) {
                settingElement.Add(new XElement("FirstPath", setting.firstPath[i]));
            }//履歴に表示されるものの拡張子フィルター
            for (int i = 0; i < TAB_NUM; ++i) {
                settingElement.Add(new XElement("HistoryExtention", setting.historyExtention[i]));
            }
            rootElement.Add(settingElement);   //設定内容

            //各タブの各お気に入りを順にパスを保存していく
            XElement favoriteElement = new XElement("Favorite");
            for (int i = 0; i < favorite.Count; ++i) {
                // Load reads tabs and paths by document order, not by these numbered element
                // names.
                XElement tabElement = new XElement("Tab" + i.ToString());
                for (int j = 0; j < favorite[i].FDInfos.Count; ++j) {
                    XElement filePathElement = new XElement("FilePath" + j.ToString(), favorite[i].FDInfos[j].FullPath);
                    tabElement.Add(filePathElement);
                }
                favoriteElement.Add(tabElement);
            }
            rootElement.Add(favoriteElement);  //お気に入り内容

            //各タブの各履歴を順にパスを保存していく
            XElement historyElement = new XElement("History");
            for (int i = 0; i < history.Count; ++i) {
                XElement tabElement = new XElement("Tab" + i.ToString());
                for (int j = 0; j < history[i].FDInfos.Count; ++j) {
                    XElement filePathElement = new XElement("FilePath" + j.ToString(), history[i].FDInfos[j].FullPath);
                    tabElement.Add(filePathElement);
                }
                historyElement.Add(tabElement);
            }
            rootElement.Add(historyElement);  //履歴

            //起動回数
            XElement startCountElement = new XElement("startCount", setting.startCount);
            rootElement.Add(startCountElement);

            //exeファイルの設定
            XElement exePathElement = new XElement("ExePath");

            for (int i = 0; i < exeManager.exeFiles.Count; ++i) {
                XElement tabElement = new XElement("path", exeManager.exeFiles[i].Path);
                exePathElement.Add(tabElement);
            }
            rootElement.Add(exePathElement);

            doc.Add(rootElement);

            try {
                doc.Save(saveFileName);
            }
            catch (Exception e) {
                return false;
            }

            return true;
        }


        /// <summary>
        /// セーブファイルから読み込み
        /// </summary>
        /// <returns>成否</returns>
        public bool Load() {
            // Returns false, after filling defaults, when the file is missing or cannot be loaded.
            // Otherwise each setting is read in its own try, so a missing or bad element falls
            // back to a default or is skipped without losing the rest, and true is returned.
            IEnumerable<XElement> SettingElements;
            XElement doc;//コンテナ

            try {
                //セーブファイルあるか？
                if (!File.Exists(saveFileName)) throw new Exception();

                doc = XElement.Load(saveFileName);//セーブファイルを開く
                SettingElements = from setting in doc.Elements("Setting")
                                  select setting;
            }
            catch (Exception e) {
                //保存ファイルがなかったり、アクセスが禁止されていたり、あるいは何らかの問題で保存ファイルが読み込めなかった場合
                //初期設定すべてで開く
                this.setting.firstMode = EnumMode.Folder;
                // On this path the history filters are never assigned and stay null, so the
                // histories accept any file and no folder.
                this.setting.homePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                for (int i = 0; i < TAB_NUM; ++i) {
                    currentDirectory.Add(new ExDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                    stock.Add(new Stock());
                    favorite.Add(new Favorite());
                    history.Add(new History());
                }
                return false;
            }

            //設定読み込み
            try {
                // A missing Setting or FirstMode element throws and falls to the catch, which
                // gives Folder mode.
                this.setting.firstMode = (from c in new CommonDictionary().EnumModeDictionary
                                          where c.Value == SettingElements.ToList()[0].Element("FirstMode").Value
                                          select c).FirstOrDefault().Key;
            }
            catch (Exception e) {
                this.setting.firstMode = EnumMode.Folder;
            }
            try {
                this.setting.homePath = SettingElements.ToList()[0].Element("HomePath").Value;
            }
            catch (Exception e) {
                this.setting.homePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            try {
                // Without a readable startCount the default 0 stays, so ExeManager detects the
                // default programs again as on a first start.
                this.setting.startCount = int.Parse(doc.Element("startCount").Value);
            }
            catch (Exception e) {
            }
            try {
                // Collected here because ExeManager is created only after Load returns.
                foreach (var path in doc.Elements("ExePath").Elements("path")) {
                    savedExePathes.Add(path.Value);
                }
            }
            catch (Exception e) {
            }

            try {
                var firstPathList = from firstPath in SettingElements.Elements("FirstPath")
                                    select firstPath;
                int firstPathCount = 0;
                // More than five FirstPath elements overflow the array and throw, and the catch
                // keeps the values already read.
                foreach (var firstPath in firstPathList) {
                    this.setting.firstPath[firstPathCount] = firstPath.Value;
                    firstPathCount++;
                }
            }
            catch (Exception e) {
            }
            try {
                var historyExtentionList = from historyExtention in SettingElements.Elements("HistoryExtention")
                                           select historyExtention;
                int historyExtentionCount = 0;
                foreach (var historyExtention in historyExtentionList) {
                    this.setting.historyExtention[historyExtentionCount] = historyExtention.Value;
                    historyExtentionCount++;
                }
            }
            catch (Exception e) {
            }

            //カレント・ストック・お気に入り・履歴を生成
            for (int i = 0; i < TAB_NUM; ++i) {
                try {
                    // A tab with no saved path, or a folder that no longer exists, opens the
                    // Personal folder instead.
                    if (Directory.Exists(this.setting.firstPath[i])) {
                        currentDirectory.Add(new ExDirectory(this.setting.firstPath[i]));
                    }
                    else {
                        currentDirectory.Add(new ExDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                    }
                }
                catch (Exception e) {
                    currentDirectory.Add(new ExDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
                }
                stock.Add(new Stock());
                this.favorite.Add(new Favorite());
                history.Add(new History());
            }

            //履歴用の拡張子フィルターセット
            for (int i = 0; i < TAB_NUM; ++i) {
                // Set before the history entries are loaded below, so saved entries are filtered
                // again under the current settings.
                history[i].AddFilter = this.setting.historyExtention[i];
            }

            //お気に入り読み込み
            try {
                //各タブ
                var favoriteElementList = from favorite in from favorite in doc.Elements("Favorite") select favorite
                                          from tab in favorite.Elements()
                                          select tab;
                // Tabs are matched by position: the first child of Favorite fills tab 0, and so
                // on. A sixth tab throws and ends the loading of favorites.
                int tabCount = 0;
                foreach (var favoriteElement in favoriteElementList) {
                    //各おきに入り追加
                    foreach (var tab in favoriteElement.Elements()) {
                        this.favorite[tabCount].AddByFullPath(tab.Value);
                    }
                    tabCount++;
                }
            }
            catch (Exception ex) {
            }

            //履歴読み込み
            try {
                //各タブ
                var historyElementList = from favorite in from favorite in doc.Elements("History") select favorite
                                         from tab in favorite.Elements()
                                         select tab;
                // Uses the same positional mapping as favorites. Each entry goes through
                // History.Add, so duplicates are dropped and the count limit applies.
                int tabCount = 0;
                foreach (var historyElement in historyElementList) {
                    //各履歴追加
                    foreach (var tab in historyElement.Elements().Reverse()) {
                        // Add inserts each entry at the front, so the oldest goes in first and the
                        // saved order comes back; the filter and limit are applied again.
                        history[tabCount].Add(tab.Value);
                    }
                    tabCount++;
                }
            }
            catch (Exception ex) {

            }

            return true;
        }

        /// <summary>
        /// 設定の適用
        /// </summary>
        internal void SetSetting() {
            //履歴用の拡張子フィルターセット
            for (int i = 0; i < history.Count; ++i) {
                // Reapplies the history filters after the settings are edited; entries already in
                // a history are not filtered again.
                history[i].AddFilter = setting.historyExtention[i];
            }
        }
        #endregion
    }
}
