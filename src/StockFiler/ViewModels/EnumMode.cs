using System.Windows;

namespace StockFiler.ViewModels
{
    /// <summary>
    /// Chooses which panels are shown.
    /// </summary>
    internal enum EnumIndicatePanel
    {
        Both,
        MainPanelOnly,
        StockPanelOnly
    }
    public enum EnumMode
    {
        Folder,//フォルダ表示
        Favorite,//お気に入り
        History,//履歴
        Setting,//設定
        Help//ヘルプ
    }
    /// <summary>
    /// Selection mode, shown as text by StatusConverter. Multiple modes repeat until ended;
    /// RangeFrom and RangeTo ask for the two ends of a range.
    /// </summary>
    internal enum EnumStatus
    {
        None, //通常時
        AddStockMultiple,    //指定ファイル、フォルダをストックパネルへ追加（連続）
        AddStockRangeFrom,    //範囲指定でストックへ追加 開始地点を指定
        AddStockRangeTo,      //範囲指定でストックへ追加 終了地点を指定
        RemoveStockMultiple,    //指定ファイル、フォルダをストックから除去
        RemoveStockRangeFrom,  //指定ファイル、フォルダをストックから除去
        RemoveStockRangeTo,   //指定ファイル、フォルダをストックから除去
        
        AddFavoriteMultiple, //指定ファイル、フォルダをお気に入りへ追加（連続）
        AddFavoriteRangeFrom,  //指定ファイル、フォルダをお気に入りへ追加　開始地点を指定
        AddFavoriteRangeTo,   //指定ファイル、フォルダをお気に入りへ追加 終了地点を指定
        RemoveFavoriteMultiple,    //指定ファイル、フォルダをお気に入り除去（連続）
        RemoveFavoriteRangeFrom,  //指定ファイル、フォルダをお気に入りから除去
        RemoveFavoriteRangeTo,   //指定ファイル、フォルダをお気に入りから除去
        
        DeleteMultiple,    //指定ファイル、フォルダを削除（連続）
        DeleteRangeFrom,   //範囲指定で指定ファイル、フォルダを削除　開始地点を指定
        DeleteRangeTo,   //範囲指定で指定ファイル、フォルダを削除　終了地点を指定

        SortSelectInStock,    //ストックパネル内のファイル、フォルダを指定
        SortMultipleSelectInStock,  //ストックパネル内のファイル、フォルダを指定（連続）
        /// <summary>
        /// To comes before From here, unlike the Add, Remove and Delete groups.
        /// </summary>
        SortRangeSelectedToInStock,    //範囲指定で並び替え 終了地点を指定
        SortRangeSelectedFromInStock,  //範囲指定で並び替え 開始地点を指定
        SortDoneSelectInStock,  //上、下キーで並び替え

        SortSelectInFavorite,    //お気に入り内のファイル、フォルダを指定
        SortMultipleSelectInFavorite,  //お気に入り内のファイル、フォルダを指定（連続）
        SortRangeSelectedToInFavorite,    //範囲指定で並び替え 終了地点を指定
        SortRangeSelectedFromInFavorite,  //範囲指定で並び替え 開始地点を指定
        SortDoneSelectInFavorite,//上、下キーで並び替え

        RepeatRename,      //ファイル名変更を繰り返す
        RepeatRenameMultiple, //ファイル名変更を繰り返す（連続）

        MultipleSelect,     //連続選択
        SelectRangeFrom,   //範囲選択 開始地点を指定
        SelectRangeTo,     //範囲選択 終了地点を指定
    }
}
