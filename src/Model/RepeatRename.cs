/*
 * Holds static state for a repeated rename. CreateDiffString compares the old and new names and
 * records the changed part (DiffString) and how many old characters it replaced (RemoveLength).
 * Whether the change is taken at the front or the end depends on PreviousSelectMode.
 */
using System;

namespace StockFiler_MVVM.Model {
    static class RepeatRename {
        ///繰り返しリネームの際に使う変数
        ///PreviousSelectMode,DiffString,RemoveLength
        public static FDInfo.EnumNameSelectMode PreviousSelectMode = FDInfo.EnumNameSelectMode.NotSelect;
        public static string DiffString = string.Empty;
        public static int RemoveLength = 0;
        //拡張子まで含めて比較したかどうか
        public static bool PreviousSelectModeIsByName = true;

        public static void CreateDiffString(string oldName, string newName) {
            int maxLength = oldName.Length > newName.Length ? oldName.Length : newName.Length;
            if (!PreviousSelectModeIsByName) {
                oldName = oldName.Replace(".", "");
                newName = newName.Replace(".", "");
            }

            // In SelectFirst mode, i counts shared trailing characters: "abcXYZ" and "newXYZ"
            // share 3, which gives RemoveLength 3 and DiffString "new".
            if (PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectFirst) {
                for (int i = 0; i < maxLength; ++i) {
                    if (i > oldName.Length - 1 || i > newName.Length - 1 || oldName[(oldName.Length - 1) - i] != newName[(newName.Length - 1) - i]) {
                        RemoveLength = oldName.Length - i;
                        DiffString = newName.Substring(0, newName.Length - i);
                        break;
                    }
                }
            }
            else if (PreviousSelectMode == FDInfo.EnumNameSelectMode.SelectEnd) {
                // SelectEnd mirrors this from the front, so "report_v1" to "report_final" gives
                // RemoveLength 2 and DiffString "final". Identical names never break the loop and
                // leave the previous values.
                for (int i = 0; i < maxLength; ++i) {
                    if (i > oldName.Length - 1 || i > newName.Length - 1 || oldName[i] != newName[i]) {
                        RemoveLength = oldName.Length - i;
                        DiffString = newName.Substring(i, newName.Length - i);
                        break;
                    }
                }
            }

        }
    }
}
