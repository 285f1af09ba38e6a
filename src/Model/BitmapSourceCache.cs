/*
 * Holds one process-wide dictionary of WPF bitmaps keyed by string; because the dictionary is
 * static, instances add nothing.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace StockFiler_MVVM.Model
{
    internal class BitmapSourceCache
    {
        public static Dictionary<string, BitmapSource> caches = new Dictionary<string, BitmapSource>();


        public BitmapSourceCache()
        {
        }

    }
}
