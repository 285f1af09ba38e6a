using StockFiler.ViewModels;

namespace StockFiler_MVVM.Model {
    /// <summary>
    /// 設定
    /// </summary>
    internal class Setting {
        /// <summary>
        /// Both arrays are sized for the five tabs; Manager indexes them by tab number.
        /// </summary>
        public string[] firstPath = new string[5];//起動時に表示するディレクトリの場所
        public string homePath;//ホーム画面で表示する参照先
        public string[] historyExtention = new string[5];//履歴に表示するファイルの拡張子
        public EnumMode firstMode;//起動時のモード
        /// <summary>
        /// Manager counts it up once a start.
        /// </summary>
        public int startCount;//起動回数
    }
}
