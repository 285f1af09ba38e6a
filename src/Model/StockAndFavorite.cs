namespace StockFiler_MVVM.Model
{
    class StockAndFavorite :DirectoryBase //ストック_お気に入り
    {
        /// <summary>
        /// Always returns true, even when every path was skipped as empty or already present.
        /// </summary>
        public bool Add(string[] files) //指定ファイル、フォルダ情報をストックへ追加、またはお気に入りへ追加
        {
            foreach (string im in files)
            {
                AddByFullPath(im);
            }

            return true;
        }

        public bool AddByFullPath(string fullPath) //指定フルパスのフォルダをストックへ追加、またはお気に入りへ追加
        {
            // Rejects null or empty paths; an exact string match against an existing entry also
            // returns false, so the list never holds duplicates.
            if (string.IsNullOrEmpty(fullPath)) { return false; }

            for (int i = 0; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].FullPath == fullPath) { return false; }
            }
            FDInfos.Add(new FDInfo(fullPath));
            // Accelerators are rebuilt after each add, so adding n paths rebuilds them n times.
            CreateAcceralators();
            
            return true;
        }

        public bool AddByAcceralator(DirectoryBase d, string acceralator) //指定アクセラレーターのFDInfoをストックへ追加、またはお気に入りへ追加
        {
            string path;
            if (!d.GetFullPathByAcceralator(acceralator, out path)) { return false; }
            // Returns true even when AddByFullPath rejects the path as a duplicate.
            AddByFullPath(path);
            return true;
        }

        public void AddSelectedFD(DirectoryBase d) //選択したファイル、フォルダをストックへ追加、またはお気に入りへ追加
        {
            for (int i = 0; i < d.FDInfos.Count; i++)
            {
                if (d.FDInfos[i].IsSelect)
                {
                    AddByFullPath(d.FDInfos[i].FullPath);
                }
            }
            // Clears the selection in the source directory, not in this list.
            d.AllFDInfoIsSelectToFalse();
        }

        public void AddAll(DirectoryBase d) //すべてのファイル、フォルダをストックへ追加、またはお気に入りへ追加
        {
            for (int i = 0; i < d.FDInfos.Count; i++)
            {
                AddByFullPath(d.FDInfos[i].FullPath);
            }
            d.AllFDInfoIsSelectToFalse();
        }

        public void RemoveSelectedFD() //選択したファイル、フォルダをストックから除去、またはお気に入りから除去
        {
            for (int i = FDInfos.Count - 1; i >= 0; i--)
            {
                if (FDInfos[i].IsSelect)
                {
                    FDInfos.RemoveAt(i);
                }
            }
            CreateAcceralators();
        }

        public void RemoveAll() //すべてのファイル、フォルダをストックから除去、またはお気に入りから除去
        {
            // Unlike the other removals, this does not rebuild accelerators.
            FDInfos.Clear();
        }

        public void UpSelectedFD() //選択したファイル、フォルダをストック内、またはお気に入り内で上へ移動
        {
            // Starts at 1 because the top item cannot move up. Scanning upward keeps a block of
            // selected items in order: [a,B,C] becomes [B,C,a]. An item whose upper neighbour is
            // selected too stays, so a block at the top keeps its order: [B,C,a] stays as it is.
            for (int i = 1; i < FDInfos.Count; i++)
            {
                if (FDInfos[i].IsSelect && !FDInfos[i - 1].IsSelect)
                {
                    var temp = FDInfos[i];
                    FDInfos.RemoveAt(i);
                    FDInfos.Insert(i - 1, temp);
                }
            }

            CreateAcceralators();
        }

        public void DownSelectedFD() //選択したファイル、フォルダをストック内、またはお気に入り内内で下へ移動
        {
            // Mirrors UpSelectedFD, starting at Count-2 and scanning downward so a selected block
            // moves together: [A,B,c] becomes [c,A,B], and a block at the bottom stays.
            for (int i = FDInfos.Count - 2; i >= 0; i--)
            {
                if (FDInfos[i].IsSelect && !FDInfos[i + 1].IsSelect)
                {
                    var temp = FDInfos[i];
                    FDInfos.RemoveAt(i);
                    FDInfos.Insert(i + 1, temp);
                }
            }

            CreateAcceralators();
        }

    }
}
