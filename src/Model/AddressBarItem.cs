/*
 * Holds one breadcrumb: the path, its last segment as display name, and a shortcut set by its
 * owner. A root such as C:\ has no file name, so its name becomes the path minus its final
 * character, C:.
 */
using System.IO;

namespace StockFiler_MVVM.Model
{
    internal class AddressBarItem
    {
        public string FullPath { get; set; }
        public string Name { get; set; }
        public string Acceralator { get; set; }



        public AddressBarItem(string fullPath)
        {
            FullPath = fullPath;
            Name = Path.GetFileName(fullPath);
            if (string.IsNullOrEmpty(fullPath))
            {
                Name = string.Empty;
                return;
            }
            if (string.IsNullOrEmpty(Name))
            {
                Name = fullPath.Substring(0, fullPath.Length - 1);
            }
        }
    }
}
