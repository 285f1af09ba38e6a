/*
 * Maintains a newest-first list of recently used files or folders, filtered by AddFilter and
 * capped at FDInfosCountLimit. Add inserts at the front, drops an older copy of the same path and
 * trims the oldest entry. Remove deletes the entry whose Acceralator matches. Both methods end by
 * recomputing accelerators so the codes follow list order.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace StockFiler_MVVM.Model {
    internal class History : DirectoryBase {
        public int FDInfosCountLimit = 30;//履歴に記録しておくディレクトリ・ファイルの数
        public string AddFilter;//履歴に登録する際に使用する拡張子フィルター。"/"だとディレクトリのみ。

        /// <summary>
        /// 指定したフォルダ・ファイルを履歴に追加
        /// </summary>
        /// <param name="fullPath">対象のフォルダ・ファイルのフルパス</param>
        /// <returns>成否</returns>
        public bool Add(string fullPath) {
            // Folders are kept only when the filter is exactly "/". Files need an empty filter or
            // a regex match on their extension, so a filter like "pdf|docx" keeps only those.
            FDInfo Info = new FDInfo(fullPath);
            //拡張子フィルターが"/"で追加対象がディレクトリ
            if (AddFilter == "/" && Info.MyIcon == EnumIcon.Folder) {
                FDInfos.Insert(0, Info);//先頭に挿入
            }
            else if (Info.MyIcon != EnumIcon.Folder) {
                //拡張子フィルターが空、もしくはフィルターと対象の拡張子が合致
                if (string.IsNullOrEmpty(AddFilter) || Regex.IsMatch(Info.Extention, AddFilter)) {
                    FDInfos.Insert(0, Info);//先頭に挿入
                }
            }

            // Starts at 1 so the entry just put at the front survives while an older copy of the
            // same path is dropped.
            for (int i = 1; i < FDInfos.Count; ++i) {
                if (FDInfos[i].FullPath == Info.FullPath) {
                    FDInfos.RemoveAt(i);
                }
            }

            //規定数を越えたら最後尾(最古のもの)を削除
            if (FDInfos.Count > FDInfosCountLimit) {
                FDInfos.RemoveAt(FDInfos.Count - 1);
            }

            //履歴一覧表示に使用するアクセラレータを再計算
            CreateAcceralators();
            return true;
        }

        /// <summary>
        /// 指定したアクセラレータのディレクトリ・ファイルを履歴から削除
        /// </summary>
        /// <param name="acceralator">対象のアクセラレータ</param>
        /// <returns>成否</returns>
        public bool Remove(string acceralator) {

            for (int i = 0; i < FDInfos.Count; ++i) {
                if (FDInfos[i].Acceralator == acceralator) {
                    FDInfos.Remove(FDInfos[i]);

                    CreateAcceralators();
                    return true;
                }
            }

            return false;
        }
    }
}
