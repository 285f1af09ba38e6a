/*
 * Implements the stock list: entries get uppercase accelerator codes, can be removed or selected
 * by code (including range selection) and can be batch-renamed. RegReplace drives the rename:
 * CreateRenameObjects builds an old/new name pair for each entry in list order, a confirmation
 * dialog shows the pairs, and Rename moves the files and refreshes the entries. Rename walks
 * FDInfos and the pair list together, so the list must not change between building the pairs and
 * renaming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using StockFiler_MVVM.Views;
using StockFiler_MVVM.ViewModels;
using System.IO;
using System.Windows;

namespace StockFiler_MVVM.Model {
    internal class Stock : StockAndFavorite {
        /// <summary>
        /// 指定したフォルダ・ファイルをストックから削除
        /// </summary>
        /// <param name="acceralator">対象のフォルダ・ファイルのアクセラレータ</param>
        /// <returns>成否</returns>
        public override bool Remove(string acceralator) {
            for (int i = 0; i < FDInfos.Count; ++i) {
                // Matches the stock panel code, not the Acceralator that History.Remove matches.
                if (acceralator == FDInfos[i].AcceralatorInStockPanel) {
                    FDInfos.Remove(FDInfos[i]);
                    CreateAcceralators();
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 対象のフォルダ・ファイルの選択状態をオンにする
        /// </summary>
        /// <param name="keyBuffer">ストック内で使用するアクセラレータ</param>
        /// <returns>成否</returns>
        public override bool SelectFileOrDirectory(string keyBuffer) {
            for (int j = 0; j < FDInfos.Count; ++j) {
                if (FDInfos[j].AcceralatorInStockPanel == keyBuffer) {
                    // Adds this entry to the selection; the other entries keep their flags.
                    FDInfos[j].IsSelect = true;
                    return true;
                }
            }

            return false;
        }

        public override bool SelectRange(string acceralator) {
            int targetIndex = 0;//指定対象
            int previousSelectIndex = 0;//ひとつ前の選択対象
            bool isFound = false;

            //指定対象を探す。
            //ひとつ前の選択対象をの探す。
            for (int i = 0; i < FDInfos.Count; ++i) {
                // previousSelectIndex ends up as the last selected item, or 0 when nothing is
                // selected, so the range then runs from the top of the list.
                if (FDInfos[i].IsSelect) {
                    previousSelectIndex = i;
                }
                if (FDInfos[i].AcceralatorInStockPanel == acceralator) {
                    targetIndex = i;
                    isFound = true;
                }
            }
            if (!isFound) return false;

            // 指定対象とひとつ前の選択対象の大小比較
            if (targetIndex > previousSelectIndex) {
                // Swaps so that targetIndex becomes the lower bound. A last selection at 2 and a
                // target at 5 select 2 to 5; a target at 1 with a selection at 4 selects 1 to 4.
                int temp = targetIndex;
                targetIndex = previousSelectIndex;
                previousSelectIndex = temp;
            }

            //選択対象の範囲にある全てのアイテムの選択フラグをオンにする。
            for (int i = targetIndex; i <= previousSelectIndex; ++i) {
                FDInfos[i].IsSelect = true;
            }

            return true;
        }

        /// <summary>
        /// アクセラレータ作成
        /// ストック一覧の表示に使用する
        /// </summary>
        protected override void CreateAcceralators() {
            // Uses the same base-26 scheme as ExeManager but in uppercase: with 27 entries each
            // code has two letters, index 0 is "AA" and index 26 is "BA".
            AcceralatorDigit = (int)Math.Log(FDInfos.Count, 26) + 1;
            for (int i = 0; i < FDInfos.Count; ++i) {
                string acceralator = "";
                int temp = i;
                for (int j = 0; j < AcceralatorDigit; ++j) {
                    int digitNumber = temp % 26;
                    temp /= 26;
                    acceralator += ((char)(digitNumber + 'A')).ToString();
                }
                FDInfos[i].AcceralatorInStockPanel = new string(acceralator.Reverse().ToArray());
            }

        }

        /// <summary>
        /// 正規表現でリネーム
        /// </summary>
        /// <param name="pattern">置換前</param>
        /// <param name="replacement">置換後</param>
        /// <returns>成否</returns>
        public bool RegReplace(string pattern, string replacement) {
            List<RenameObject> output = CreateRenameObjects(pattern, replacement);
            if (output == null) return false;

            //リネーム前リネーム後ウィンドウ
            ConfirmRenameWindow window = new ConfirmRenameWindow();
            window.Owner = Application.Current.MainWindow;
            ConfirmRenameWindowViewModel viewModel = new ConfirmRenameWindowViewModel(output);
            window.DataContext = viewModel;

            //キャンセルならリネームしない
            if (window.ShowDialog() == false) return false;

            // Reached only when the dialog did not return false, so the user has seen the listed
            // pairs.
            Rename(output);
            return true;
        }

        /// <summary>
        /// 新旧のファイル名を作る。AfterName keeps the entry's extension; null when nothing is
        /// stocked, the replacement is empty or two new names are the same.
        /// </summary>
        public List<RenameObject> CreateRenameObjects(string pattern, string replacement) {
            if (FDInfos.Count == 0) return null;
            if (string.IsNullOrEmpty(replacement)) return null;

            //新旧のファイル(・ディレクトリ)名を作る
            List<RenameObject> output = new List<RenameObject>();


            for (int i = 0; i < FDInfos.Count; ++i) {
                // The pattern runs on the name without its extension, which is added back
                // unchanged below.
                string outName = Regex.Replace(FDInfos[i].Name, pattern, replacement);//まずは正規表現で置きか

                //連番を含んでいるか判断する ※連番に使用する0の数は連番の桁数に使用する
                var digits = Regex.Replace(outName, @"(.*)(?<digits>/[0-9]+)(.*)", "${digits}");//連番部分を取り出したもの
                // Greedy (.*) keeps the last /digits marker, and its digit count fixes the width,
                // so "/01" pads to 2 digits. With no marker, the replacements below leave the name
                // unchanged.
                int numberOfSerialNumberDigits = digits.Length - 1;//連番部分の桁数を取得

                // The marker's value is the start number, and entry i gets i + value, so /01
                // yields 01, 02, 03 and /5 yields 5, 6 and so on, growing past the width when
                // needed.
                int plusnumber;//連番部分に加える数
                //連番部分を整数に直して加える数を取得
                if (int.TryParse(Regex.Replace(outName, @"(.*)(/)([0-9]+)(.*)", "$3"), out plusnumber)) {
                    //出力されるファイル名に変換魅せる
                    outName = Regex.Replace(outName, "(?<forward>.*)(/[0-9]+)(?<rear>.*)", "${forward}" + string.Format($"{{0:D{numberOfSerialNumberDigits}}}", i + plusnumber) + "${rear}");
                }

                //日付に使用する書式に使用する文字列
                var formatString = Regex.Replace(outName, @"(?<forward>.*)/d{(?<format>.+)}(?<rear>.*)", "${format}");

                //日付の部分を当日の日付で置き換える
                // Only where the name holds /d{...}: without it, formatString is the whole name.
                if (Regex.IsMatch(outName, @"/d{.+}")) {
                    // Replaces /d{format} with the current time in that .NET format, so
                    // /d{yyyyMMdd} becomes an eight-digit date.
                    outName = Regex.Replace(outName, @"(?<forward>.*)(/d){(?<format>.+)}(?<rear>.*)", "${forward}" + DateTime.Now.ToString(formatString) + "${rear}");
                }
                // A bare /d left over without braces becomes the date as yyyyMMdd.
                outName = Regex.Replace(outName, @"(?<forward>.*)(/d)(?<rear>.*)", "${forward}" + DateTime.Now.ToString("yyyyMMdd") + "${rear}");

                //出力するファイルの新旧名を作る
                RenameObject ret = new RenameObject(FDInfos[i].Name + FDInfos[i].Extention, outName + FDInfos[i].Extention);
                // Both names carry the original extension, so Rename can compare them and append
                // AfterName to the folder path.
                output.Add(ret);
            }

            //リネーム後の名前が重複していたらだめ
            for (int i = 0; i < output.Count - 1; ++i) {
                // Any two identical new names reject the whole batch with null, so no two entries
                // are moved to the same path.
                for (int j = i + 1; j < output.Count; ++j) {
                    if (output[i].AfterName == output[j].AfterName) return null;
                }
            }
            return output;
        }

        /// <summary>
        /// Renames each stocked entry to its AfterName in the same folder; an entry whose name
        /// stays the same is left as it is.
        /// </summary>
        public void Rename(List<RenameObject> output) {
            //リネーム開始
            for (int i = 0; i < FDInfos.Count; ++i) {
                // Assumes output[i] belongs to FDInfos[i], because CreateRenameObjects builds the
                // pairs in list order.
                if (output[i].AfterName == output[i].BeforeName) continue;
                string newFullPath = FDInfos[i].PathWithoutName + output[i].AfterName;

                // Folders and files need different move calls. A move that throws stops the loop,
                // leaving earlier entries renamed and later ones untouched.
                if (FDInfos[i].MyIcon == EnumIcon.Folder) {
                    Directory.Move(FDInfos[i].FullPath, newFullPath);
                }
                else {
                    File.Move(FDInfos[i].FullPath, newFullPath);
                }

                // The old path is read from FDInfos[i] here, before the next line replaces the
                // entry with one built from the new path.
                invokeNameChangedCallback(FDInfos[i].FullPath, newFullPath);

                FDInfos[i] = new FDInfo(newFullPath);
            }

            CreateAcceralators();
        }

        public override void OnNameChanged(string before, string after) {
            for (int i = 0; i < FDInfos.Count; ++i) {
                // Entries pointing at the renamed path are rebuilt from the new path. Accelerators
                // are recomputed on each pass of the loop, and not at all when the list is empty.
                if (FDInfos[i].FullPath == before) {
                    FDInfos[i] = new FDInfo(after);
                }
                CreateAcceralators();
            }
        }
    }
}
