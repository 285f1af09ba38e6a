/*
 * Maps three EnumMode values, Folder, Favorite and History, to matching text names. The map is
 * filled once when an instance is constructed.
 */
using StockFiler.ViewModels;
using System.Collections.Generic;

namespace StockFiler_MVVM.Views
{
    class CommonDictionary
    {
        public Dictionary<EnumMode, string> EnumModeDictionary { get; } = new Dictionary<EnumMode, string>();

        public CommonDictionary()
        {
            EnumModeDictionary.Add(EnumMode.Folder, "Folder");
            EnumModeDictionary.Add(EnumMode.Favorite, "Favorite");
            EnumModeDictionary.Add(EnumMode.History, "History");
        }
    }
}
