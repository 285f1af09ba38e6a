/*
 * Builds breadcrumb items for a path and every ancestor up to the root, root first, and numbers
 * them counting up from the path end. If walking up throws, the items gathered so far are kept and
 * still numbered.
 */
using System.IO;
using System;
using System.Collections.ObjectModel;

namespace StockFiler_MVVM.Model
{
    internal class AddressBar
    {

        public ObservableCollection<AddressBarItem> items = new ObservableCollection<AddressBarItem>();

        public AddressBar(string FullPath)
        {
            try
            {
                items.Add(new AddressBarItem(FullPath));
                DirectoryInfo parent=Directory.GetParent(FullPath);
                while (true)
                {
                    if (parent==null)
                    {
                        break;
                    }
                    items.Insert(0,new AddressBarItem(parent.FullName));
                    parent = Directory.GetParent(parent.FullName);
                }
            }
            catch (Exception)
            {

            }
            // Width is the digit count of the largest number, Count - 1. For example, 11 items
            // give 2 digits, numbered 10 down to 00. With one item the log is negative infinity,
            // and the guard turns the width into 0.
            int digit = (int)(Math.Log(items.Count - 1, 10) + 1);
            if (digit <= 0)
            {
                digit = 0;
            }
            for (int i = 0; i < items.Count; i++)
            {
                int number = items.Count - i - 1;
                items[i].Acceralator = number.ToString().PadLeft(digit,'0');
            }
        }

    }
}
