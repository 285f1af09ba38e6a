/*
 * Describes one program for the open-with list: its path, the text after the last backslash as its
 * name, a shortcut, and a small WPF bitmap of its associated icon. The icon is drawn through GDI+,
 * scaled into a fixed 15 by 15 bitmap, and handed to WPF. The GDI handle used for the handoff is
 * freed afterwards. If no icon can be made, the bitmap stays unset.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;



using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows;

using System.Drawing;
namespace StockFiler_MVVM.Model
{
    internal class ExeFile
    {
        private const int IconWidth = 15;
        private const int IconHeight = 15;
        /// <summary>
        /// Frees the GDI bitmap handle that GetHbitmap creates.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public string Path { get; set; }
        /// <summary>
        /// Without any backslash, the whole path is the name.
        /// </summary>
        public string Name
        {
            get
            {
                string[] array = Path.Split('\\');
                return array[array.Length - 1];
            }
        }
        public string Acceralator { get; set; }

        public BitmapSource bitmapSource { get; set; }


        public ExeFile(string path = "")
        {
            Path = path;
            // A program whose icon can't be had (a missing file, or no shell icons where WPF
            // imaging doesn't load) is listed without one.
            try
            {
                SetBitmapSource();
            }
            catch (Exception)
            {
            }
        }

        private void SetBitmapSource()
        {
            bitmapSource = CreateBitmapSource(Path);
        }

        /// <summary>
        /// The file's associated icon drawn into an IconWidth x IconHeight bitmap.
        /// </summary>
        public static BitmapSource CreateBitmapSource(string path)
        {
            using Icon icon = Icon.ExtractAssociatedIcon(path);
            using Bitmap bmp = icon.ToBitmap();
            // One ratio keeps the aspect: a 32x32 icon gives 15/32, drawn at 15x15, while a 48x32
            // icon gives min(0.3125, 0.469) and is drawn at 15x10 from the top-left, leaving the
            // rest of the bitmap empty.
            float ratio = System.Math.Min(IconWidth / (float)bmp.Width, IconHeight / (float)bmp.Height);
            using (Bitmap low_quality = new Bitmap(IconWidth, IconHeight))
            {
                using (Graphics g = Graphics.FromImage(low_quality))
                {
                    int scaledWidth = (int)(bmp.Width * ratio);
                    int scaledHeight = (int)(bmp.Height * ratio);
                    g.DrawImage(bmp, 0, 0, scaledWidth, scaledHeight);
                    // GetHbitmap allocates a GDI object that is not garbage-collected; it is
                    // released once WPF has built its BitmapSource from it.
                    var handle = low_quality.GetHbitmap();
                    BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                        handle,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions());
                    DeleteObject(handle);
                    return bitmapSource;
                }
            }
        }
    }
}
