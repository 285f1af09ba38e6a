using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Shell;
using StockFiler;

namespace StockFiler_MVVM.Model {
    internal partial class FDInfo : NotificationObject {
        public enum EnumNameSelectMode {
            NotSelect,          //選択しない
            SelectFirst,        //先頭だけ選択
            SelectEnd,          //末尾だけ選択
            SelectAll,          //全て選択
            DuringRename        //リネーム中
        }

        EnumNameSelectMode nameSelectMode;
        EnumNameSelectMode extentionSelectMode;
        bool isSelect;
        string acceralator;
        string acceralatorInStockPanel;

        public string FullPath { get; set; }                                        //ファイル・ディレクトリのフルパス
        public string Name { get; set; }                                            //ファイル・ディレクトリの名前
        /// <summary>
        /// Relies on FullPath ending with Name and Extention.
        /// </summary>
        public string PathWithoutName { get => FullPath.Substring(0, FullPath.Length - Name.Length - Extention.Length); }      //フルパスから名前の部分を除いた部分
        public string PathWithoutExtention {
            get {
                int index = FullPath.LastIndexOf(".");

                // A path with no dot, or one whose name starts with its only dot, is returned whole.
                if (index == -1 || index == FullPath.LastIndexOf('\\') + 1) return FullPath;
                // 拡張子のみの場合もパスを返す

                return FullPath.Substring(0, index);
            }
            // The setter does nothing; assignments are discarded.
            set {

            }
        }                 //フルパスから拡張子以下を除いた部分
        public string Extention { get; set; }                                       //拡張子
        public int ID { get; set; }                                                 //履歴、お気に入りを含めた中でのID
        public EnumIcon MyIcon { get; set; }                                        //アイコン
        /// <summary>
        /// Lowercase accelerator for history and favourites; the stock panel uses the uppercase one
        /// below. Both raise their change, so a row shows the letter its list gives it now.
        /// </summary>
        public string Acceralator { get => acceralator; set => SetProperty(ref acceralator, value); }   //履歴、お気に入りで使用するアクセラレータ
        public string AcceralatorInStockPanel { get => acceralatorInStockPanel; set => SetProperty(ref acceralatorInStockPanel, value); }   //ストック内で使用するアクセラレータ
        public bool IsSelect { get => isSelect; set => SetProperty(ref isSelect, value); }   //ストック内でのファイルのドラッグ時に使用する選択フラグ
        /// <summary>
        /// Goes through SetProperty so the view sees selection changes, as the accelerators do; the
        /// other plain properties raise no notification.
        /// </summary>
        public EnumNameSelectMode NameSelectMode { get => nameSelectMode; set => SetProperty(ref nameSelectMode, value); }        //名前の部分の選択状態
        public EnumNameSelectMode ExtentionSelectMode { get => extentionSelectMode; set => SetProperty(ref extentionSelectMode, value); }        //拡張子の部分の選択状態
        public BitmapSource bitmapSource { get; set; }                              //アイコン画像
        public DateTime LastWriteTime { get; set; }                                 //最終書き込み日時

        const int IconWidth = 15;                                               //アイコンの幅
        const int IconHeight = 15;                                              //アイコンの高さ

        /// <summary>
        /// GDIオブジェクトを削除
        /// </summary>
        /// <param name="hObject"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll")] //GDIオブジェクトを削除
        public static extern bool DeleteObject(IntPtr hObject);

        

        public override string ToString() {
            // Text shown in lists: accelerator, name and extension separated by spaces.
            return Acceralator + " " + Name + " " + Extention;
        }
    }
}
