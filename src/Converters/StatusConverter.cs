/*
 * Turns an EnumStatus value into the Japanese text shown for the current input mode. Range modes
 * come in From and To pairs that ask for the start and end points, and Multiple modes mark
 * continuous operation.
 */
using StockFiler.ViewModels;
using System;
using System.Globalization;
using System.Windows.Data;

namespace StockFiler_MVVM.Converters
{
    class StatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an EnumStatus. A null or a value of another type throws here
            // rather than falling through to empty text.
            switch ((EnumStatus)value)
            {
                // The normal state shows no text, the same result as the fallback below.
                case EnumStatus.None:return "";
                case EnumStatus.AddStockMultiple: return "指定ファイル、フォルダをストックパネルへ追加（連続）";
                case EnumStatus.AddStockRangeFrom: return "範囲指定でストックへ追加 開始地点を指定";
                case EnumStatus.AddStockRangeTo: return "範囲指定でストックへ追加 終了地点を指定";
                case EnumStatus.RemoveStockMultiple: return "指定ファイル、フォルダをストックから除去（連続）";
                case EnumStatus.RemoveStockRangeFrom: return "範囲指定でストックから除去 開始地点を指定";
                case EnumStatus.RemoveStockRangeTo: return "範囲指定でストックから除去 終了地点を指定";
                case EnumStatus.AddFavoriteMultiple: return "指定ファイル、フォルダをお気に入りへ追加（連続）";
                case EnumStatus.AddFavoriteRangeFrom: return "範囲指定でお気に入りへ追加 開始地点を指定";
                case EnumStatus.AddFavoriteRangeTo: return "範囲指定でお気に入りへ追加 終了地点を指定";
                case EnumStatus.RemoveFavoriteMultiple: return "指定ファイル、フォルダお気に入りから除去（連続）";
                case EnumStatus.RemoveFavoriteRangeFrom: return "範囲指定でお気に入りから除去 開始地点を指定";
                case EnumStatus.RemoveFavoriteRangeTo: return "範囲指定でお気に入りから除去 終了地点を指定";
                case EnumStatus.DeleteMultiple: return "指定ファイル、フォルダを削除（連続）";
                case EnumStatus.DeleteRangeFrom: return "範囲指定で指定ファイル、フォルダを削除 開始地点を指定";
                case EnumStatus.DeleteRangeTo: return "範囲指定で指定ファイル、フォルダを削除 終了地点を指定";
                case EnumStatus.SortSelectInStock: return "ストックパネル内のファイル、フォルダを指定";
                case EnumStatus.SortMultipleSelectInStock: return "ストックパネル内のファイル、フォルダを指定（連続）";
                // These Stock range texts match the Favorite range texts, so both panels show the
                // same prompt. The cases are listed in a different order from the enum, which a
                // switch does not depend on.
                case EnumStatus.SortRangeSelectedFromInStock: return "範囲指定で並び替え 開始地点を指定";
                case EnumStatus.SortRangeSelectedToInStock: return "範囲指定で並び替え 終了地点を指定";
                case EnumStatus.SortDoneSelectInStock: return "上、下キーで並び替え";
                case EnumStatus.SortSelectInFavorite: return "お気に入り内のファイル、フォルダを指定";
                case EnumStatus.SortMultipleSelectInFavorite: return "お気に入り内のファイル、フォルダを指定（連続）";
                case EnumStatus.SortRangeSelectedToInFavorite: return "範囲指定で並び替え 終了地点を指定";
                case EnumStatus.SortRangeSelectedFromInFavorite: return "範囲指定で並び替え 開始地点を指定";
                // Both sort-done states share one prompt for moving items with the up and down
                // keys.
                case EnumStatus.SortDoneSelectInFavorite: return "上、下キーで並び替え";
                case EnumStatus.RepeatRename: return "ファイル名変更を繰り返す";
                case EnumStatus.RepeatRenameMultiple: return "ファイル名変更を繰り返す（連続）";
                case EnumStatus.MultipleSelect: return "連続選択";
                case EnumStatus.SelectRangeFrom: return "範囲選択 開始地点を指定";
                case EnumStatus.SelectRangeTo: return "範囲選択 終了地点を指定";
            }
            // This is reached by an integer cast to EnumStatus that matches no named case.
            return "";
        }
        /// <summary>
        /// Only one-way bindings work with this converter, because any write back to the source
        /// throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
