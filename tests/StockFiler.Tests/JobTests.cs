/*
 * Exercises each user job of the file manager through a Manager built the same way the program
 * builds it, against real files in a temporary folder. Each test that touches files first creates
 * a TestFolder, which points HOME at a fresh folder and writes save.xml into a new working folder,
 * and only then builds a Manager, which starts its tabs from that state. The tests then drive the
 * folder view (currentDirectory) alongside the stock, favourite and history lists, and check that
 * entries in those lists follow files that are copied, moved, renamed or deleted. The rename tests
 * set static RepeatRename properties that persist between tests, and the assembly runs tests one
 * at a time because of that state and the process-wide HOME and working folder.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using StockFiler.ViewModels;
using StockFiler_MVVM.Model;
using Xunit;
using static StockFiler.Tests.TestFolder;

namespace StockFiler.Tests;

/// <summary>
/// One test a job, through a Manager as the program builds it. Paths that the code joins with
/// "\\" are expected joined the same way.
/// </summary>
public class JobTests
{
    [Fact]
    public void BrowseIntoAFolderToItsParentAndBack()
    {
        // Must come before the Manager, which reads save.xml from the working folder this sets up;
        // the using deletes the whole tree when the test ends.
        using var t = new TestFolder();
        string sub = t.Folder("sub");
        // Tab 0 opens in the Documents folder under the temporary HOME.
        var dir = new Manager().currentDirectory[0];
        Assert.Equal(t.Docs, dir.FullPath);

        // Acc finds the shortcut shown for sub, and GetFullPathByAcceralator maps it back to a
        // path, returning true when the shortcut is known.
        Assert.True(dir.GetFullPathByAcceralator(Acc(dir, sub), out string path));
        dir.ChangeDirectoryOrOpenFileByFullPath(path);
        Assert.Equal(sub, dir.FullPath);
        // The shortcut "." leads to the parent, so from sub it gives Docs.
        Assert.True(dir.GetFullPathByAcceralator(".", out path));
        dir.ChangeDirectoryOrOpenFileByFullPath(path);
        Assert.Equal(t.Docs, dir.FullPath);
        // Going back returns to the folder visited before, here sub, not further up the tree.
        dir.ChangePrevDirectory();
        Assert.Equal(sub, dir.FullPath);

        // A folder that can't be read throws, and the view stays where it was.
        Assert.ThrowsAny<IOException>(() => dir.ChangeDirectoryOrOpenFileByFullPath(Path.Combine(t.Docs, "gone")));
        Assert.Equal(sub, dir.FullPath);
    }

    [Fact]
    public void AddressBarNumbersTheFoldersFromTheCurrentOneUpwards()
    {
        // Eleven names under the root give 12 items, counting the root's empty name. Shortcuts
        // count up from the current folder: "k" gets "00" and the root gets "11". Every shortcut
        // has two digits because of the largest number.
        var bar = new AddressBar("/a/b/c/d/e/f/g/h/i/j/k");
        Assert.Equal(12, bar.items.Count);
        Assert.Equal(("", "11"), (bar.items[0].Name, bar.items[0].Acceralator));
        Assert.Equal(("k", "00"), (bar.items[11].Name, bar.items[11].Acceralator));
        // With a single item, the shortcut has one digit.
        Assert.Equal("0", new AddressBar("/").items.Single().Acceralator);
    }

    [Fact]
    public void OpeningAFileFillsEachTabsHistoryThroughItsFilter()
    {
        using var t = new TestFolder();
        string txt = t.File("a.txt"), log = t.File("b.log");
        var m = new Manager();
        // Filter "txt" for history tab 0, and "/" for tab 2. Tab 1 keeps its own filter.
        // SetSetting applies the changed setting values to the tabs.
        m.setting.historyExtention[0] = "txt";
        m.setting.historyExtention[2] = "/";
        m.SetSetting();

        foreach (string file in new[] { txt, log })
        {
            // No program opens files here; the history is filled before the shell is asked.
            try { m.currentDirectory[0].ChangeDirectoryOrOpenFileByFullPath(file); }
            catch (Win32Exception) { }
        }

        Assert.Equal(new[] { txt }, Paths(m.history[0]));
        // Tab 1 takes both files, with the newest first: b.log was opened second and comes first.
        Assert.Equal(new[] { log, txt }, Paths(m.history[1]));
        // With "/", the tab records the folder of each file. Both files sit in Docs, so two opens
        // leave a single entry.
        Assert.Equal(new[] { t.Docs }, Paths(m.history[2]));
        // An entry of History mode opens by its shortcut.
        Assert.True(m.history[2].GetFullPathByAcceralator("a", out string path));
        Assert.Equal(t.Docs, path);
    }

    [Fact]
    public void StockAddsOneARangeAllAndTheSelectedAndRemovesThem()
    {
        using var t = new TestFolder();
        string[] files = { t.File("a.txt"), t.File("b.txt"), t.File("c.txt"), t.File("d.txt") };
        var m = new Manager();
        var dir = m.currentDirectory[0];
        var stock = m.stock[0];

        // Stock entries get upper-case letters starting at "A"; AddByAcceralator returns true once
        // the entry is added.
        Assert.True(stock.AddByAcceralator(dir, Acc(dir, files[2])));
        Assert.Equal("A", stock.FDInfos[0].AcceralatorInStockPanel);
        Assert.True(stock.Remove("A"));
        Assert.Empty(stock.FDInfos);

        // A range: its first entry selected, then SelectRange to its last.
        dir.SelectFileOrDirectory(dir.FDInfos[1].Acceralator);
        // Entry 1 is selected first, so SelectRange up to entry 3 covers three entries.
        dir.SelectRange(dir.FDInfos[3].Acceralator);
        stock.AddSelectedFD(dir);
        // The three entries are added in listing order, and the folder view's selection is then
        // cleared.
        Assert.Equal(Paths(dir).Skip(1), Paths(stock));
        Assert.Equal(new[] { "A", "B", "C" }, stock.FDInfos.Select(x => x.AcceralatorInStockPanel));
        Assert.DoesNotContain(dir.FDInfos, x => x.IsSelect);

        stock.SelectFileOrDirectory("A");
        stock.SelectRange("B");
        // Subscribes before the removal so the notifications it raises are caught.
        var changed = Changes(stock.FDInfos[2]);
        stock.RemoveSelectedFD();
        // Removing "A" and "B" leaves only the last listed file, which moves up to "A".
        Assert.Equal(Paths(dir).Skip(3), Paths(stock));
        Assert.Equal("A", stock.FDInfos[0].AcceralatorInStockPanel);
        // The row of the entry left over shows its new letter.
        Assert.Contains(nameof(FDInfo.AcceralatorInStockPanel), changed);

        // The stock is empty again, so AddAll adds all four listed files.
        stock.AddAll(dir);
        Assert.Equal(4, stock.FDInfos.Count);
        stock.RemoveAll();
        Assert.Empty(stock.FDInfos);
    }

    [Fact]
    public void StockReordersTheEntriesPicked()
    {
        using var t = new TestFolder();
        foreach (string name in new[] { "a.txt", "b.txt", "c.txt", "d.txt" }) t.File(name);
        var m = new Manager();
        var stock = m.stock[0];
        stock.AddAll(m.currentDirectory[0]);
        string[] before = Paths(stock);

        stock.SelectFileOrDirectory("C");
        stock.SelectRange("D");
        // Before: 0,1,2,3 with C and D (2 and 3) selected. Moving the block up one place gives
        // 0,2,3,1.
        stock.UpSelectedFD();
        Assert.Equal(new[] { before[0], before[2], before[3], before[1] }, Paths(stock));
        // Moving it down restores 0,1,2,3, and the letters follow the new positions, not the
        // entries.
        stock.DownSelectedFD();
        Assert.Equal(new[] { before[0], before[1], before[2], before[3] }, Paths(stock));
        Assert.Equal(new[] { "A", "B", "C", "D" }, stock.FDInfos.Select(x => x.AcceralatorInStockPanel));

        // A block at the end keeps its order and stays there.
        stock.DownSelectedFD();
        Assert.Equal(before, Paths(stock));
        // Two moves up give 0,2,3,1 and then 2,3,0,1. The third move leaves the block at the top
        // unchanged.
        for (int i = 0; i < 3; i++) stock.UpSelectedFD();
        Assert.Equal(new[] { before[2], before[3], before[0], before[1] }, Paths(stock));
    }

    [Fact]
    public void FavouritesAddRemoveAndOpenInTheFolderView()
    {
        using var t = new TestFolder();
        string sub = t.Folder("sub"), file = t.File("a.txt");
        var m = new Manager();
        var dir = m.currentDirectory[0];
        var favorite = m.favorite[0];
        favorite.AddByAcceralator(dir, Acc(dir, sub));
        favorite.AddByAcceralator(dir, Acc(dir, file));
        // A path already in the list is not added again, and the call returns false.
        Assert.False(favorite.AddByFullPath(sub));
        // Favourites get lower-case letters, in the order they were added.
        Assert.Equal(new[] { "a", "b" }, favorite.FDInfos.Select(x => x.Acceralator));

        Assert.True(favorite.GetFullPathByAcceralator("a", out string path));
        dir.ChangeDirectoryOrOpenFileByFullPath(path);
        Assert.Equal(sub, dir.FullPath);
        var changed = Changes(favorite.FDInfos[1]);
        // Removing "a" moves the file's entry up to "a", and its row is told that the shortcut
        // changed.
        Assert.True(favorite.Remove("a"));
        Assert.Equal(new[] { file }, Paths(favorite));
        Assert.Equal("a", favorite.FDInfos[0].Acceralator);
        Assert.Contains(nameof(FDInfo.Acceralator), changed);
    }

    [Fact]
    public void CopyAndMoveTheStockIntoTheShownFolder()
    {
        using var t = new TestFolder();
        string file = t.File("a.txt"), folder = t.Folder("pics"), inner = t.File("pics/p.png");
        string dest = t.Folder("dest"), there = t.File("dest/x.txt");
        var m = new Manager();
        var dir = m.currentDirectory[0];
        m.stock[0].AddByFullPath(file);
        m.stock[0].AddByFullPath(folder);
        m.favorite[3].AddByFullPath(file);
        // The stock is copied into the folder being shown, so the view switches to dest first.
        dir.ChangeDirectory(dest);
        // Both checks pass before the copy: dest is not under a stocked folder, and no stocked
        // name is already there.
        Assert.False(dir.IsSubDirectory(m.stock[0]));
        Assert.False(dir.IsExistsSameNameFD(m.stock[0]));

        // The favourite lists are passed so that entries pointing at a copied path can be moved to
        // the copy as well.
        dir.FDCopy(m.stock[0], m.favorite);
        string copy = dest + "\\" + "a.txt", folderCopy = dest + "\\" + "pics";
        Assert.True(File.Exists(copy) && File.Exists(file));
        // A folder is copied along with its contents.
        Assert.True(File.Exists(folderCopy + "/p.png"));
        // After the copy, the stock points at the copies while the originals stay where they were.
        Assert.Equal(new[] { copy, folderCopy }, Paths(m.stock[0]));
        Assert.Equal(new[] { copy }, Paths(m.favorite[3]));
        // The favourite keeps its letter in its own list.
        Assert.Equal("a", m.favorite[3].FDInfos[0].Acceralator);

        // A stocked entry that is already in the folder, one of the same name from elsewhere (in
        // any case), or a folder above it, is refused.
        m.stock[1].AddByFullPath(there);
        // x.txt already exists in dest.
        Assert.True(dir.IsExistsSameNameFD(m.stock[1]));
        m.stock[4].AddByFullPath(t.File("X.TXT"));
        Assert.True(dir.IsExistsSameNameFD(m.stock[4]));
        m.stock[2].AddByFullPath(t.Docs);
        Assert.True(dir.IsSubDirectory(m.stock[2]));

        m.stock[3].AddByFullPath(inner);
        // Moving p.png out of pics leaves no file at its old path.
        dir.FDMove(m.stock[3], m.favorite);
        Assert.False(File.Exists(inner));
        // The stock entry now points at the file's new place.
        Assert.Equal(new[] { dest + "\\" + "p.png" }, Paths(m.stock[3]));
        Assert.True(File.Exists(m.stock[3].FDInfos[0].FullPath));
    }

    [Fact]
    public void RenameOneEntryThenRepeatTheRenameOnAnother()
    {
        using var t = new TestFolder();
        string a = t.File("old_a.txt"), b = t.File("old_b.txt");
        var m = new Manager();
        var dir = m.currentDirectory[0];
        m.stock[1].AddByFullPath(a);
        m.favorite[2].AddByFullPath(b);

        // What the main window records when the caret is put at the start of the name.
        RepeatRename.PreviousSelectMode = FDInfo.EnumNameSelectMode.SelectFirst;
        // These statics record how the last rename selected its text. They are read when the
        // rename is repeated.
        RepeatRename.PreviousSelectModeIsByName = true;
        dir.FDInfos.Single(x => x.FullPath == a).NameSelectMode = FDInfo.EnumNameSelectMode.DuringRename;
        // Only the name part is edited, so ".txt" is kept: old_a.txt becomes new_a.txt, and the
        // stock entry follows it.
        Assert.True(dir.renameIndividual("new_a"));
        string newA = t.Docs + "\\" + "new_a.txt";
        Assert.True(File.Exists(newA) && !File.Exists(a));
        Assert.Equal(new[] { newA }, Paths(m.stock[1]));

        // A rename that fails (the name is taken) leaves the last one done to repeat.
        dir.Update();
        dir.FDInfos.Single(x => x.FullPath == b).NameSelectMode = FDInfo.EnumNameSelectMode.DuringRename;
        // new_a.txt is taken, so the rename throws.
        Assert.ThrowsAny<IOException>(() => dir.renameIndividual("new_a"));

        // The repeat applies the last successful rename, not the failed one: old_b.txt is expected
        // to become new_b.txt, and the favourite follows it.
        Assert.True(dir.RepeatRenameByAcceralator(Acc(dir, b)));
        string newB = t.Docs + "\\" + "new_b.txt";
        Assert.True(File.Exists(newB));
        Assert.Equal(new[] { newB }, Paths(m.favorite[2]));
    }

    [Fact]
    public void RenameAnExtensionThenRepeatItOnAnother()
    {
        using var t = new TestFolder();
        string a = t.File("a.txt"), b = t.File("b.txt");
        var dir = new Manager().currentDirectory[0];

        RepeatRename.PreviousSelectMode = FDInfo.EnumNameSelectMode.SelectEnd;
        RepeatRename.PreviousSelectModeIsByName = false;
        // Here the extension is edited instead: ".md" replaces ".txt", so a.txt becomes a.md.
        dir.FDInfos.Single(x => x.FullPath == a).ExtentionSelectMode = FDInfo.EnumNameSelectMode.DuringRename;
        Assert.True(dir.renameIndividual(".md"));
        Assert.True(File.Exists(t.Docs + "\\" + "a.md"));

        // With PreviousSelectModeIsByName false, the repeat also changes the extension, so b.txt
        // becomes b.md.
        Assert.True(dir.RepeatRenameByAcceralator(Acc(dir, b)));
        Assert.True(File.Exists(t.Docs + "\\" + "b.md") && !File.Exists(b));
    }

    [Fact]
    public void ListedNamesAsTextKeepFileExtensionsOnly()
    {
        using var t = new TestFolder();
        t.Folder("sub.d");
        t.File("a.txt");
        var dir = new Manager().currentDirectory[0];
        // The folder is listed before the file even though "a" sorts first. "sub.d" keeps its dot
        // as part of the name. Each name ends with CRLF.
        Assert.Equal("sub.d\r\na.txt\r\n", dir.GetFDInfosStrings());
    }

    [Fact]
    public void NewFolderTakesTheFirstFreeNumber()
    {
        using var t = new TestFolder();
        var dir = new Manager().currentDirectory[0];
        // The first free number is 1. With New1 now present, the next call gives New2.
        Assert.Equal(t.Docs + "\\" + "New1", dir.CreateDirectory());
        Assert.Equal(t.Docs + "\\" + "New2", dir.CreateDirectory());
        Assert.True(Directory.Exists(t.Docs + "\\" + "New2"));
    }

    [Fact]
    public void BatchRenameOfTheStockKeepsFolderAndExtension()
    {
        using var t = new TestFolder();
        string report = t.File("report.txt"), photos = t.Folder("photos");
        var m = new Manager();
        var stock = m.stock[0];
        stock.AddByFullPath(report);
        stock.AddByFullPath(photos);
        m.favorite[1].AddByFullPath(report);
        // The sample is picked by its Discription. Its pattern and replacement add today's date,
        // formatted yyyyMMdd.
        var sample = new RegexSamplesManager().RegexSamples.Single(x => x.Discription == "末尾に日付");
        string date = DateTime.Now.ToString("yyyyMMdd");

        var output = stock.CreateRenameObjects(sample.Pattern, sample.Replacement);
        Assert.Equal(new[] { "report.txt", "photos" }, output.Select(x => x.BeforeName));
        // The date goes before the extension of the file and at the end of the folder name.
        Assert.Equal(new[] { $"report_{date}.txt", $"photos_{date}" }, output.Select(x => x.AfterName));
        stock.Rename(output);

        string[] expected = { Path.Combine(t.Docs, $"report_{date}.txt"), Path.Combine(t.Docs, $"photos_{date}") };
        Assert.True(File.Exists(expected[0]) && Directory.Exists(expected[1]));
        Assert.Equal(expected, Paths(stock));
        // favorite[1] held only the report, so it follows that rename alone.
        Assert.Equal(expected.Take(1), Paths(m.favorite[1]));
    }

    [Fact]
    public void BatchRenameLeavesANameItDoesNotChangeAndReadsNoDateFormatFromIt()
    {
        using var t = new TestFolder();
        string a = t.File("old_a.txt"), kept = t.Folder("Bob's 100% photos"), b = t.File("old_b.txt");
        var stock = new Manager().stock[0];
        stock.Add(new[] { a, kept, b });

        var output = stock.CreateRenameObjects("old", "new");
        // "old" appears in neither the folder name's apostrophe nor its "%", so that name comes
        // out as it was.
        Assert.Equal(new[] { "new_a.txt", "Bob's 100% photos", "new_b.txt" }, output.Select(x => x.AfterName));
        stock.Rename(output);
        // The unchanged folder keeps its entry while the entries around it follow their renames.
        Assert.Equal(new[] { Path.Combine(t.Docs, "new_a.txt"), kept, Path.Combine(t.Docs, "new_b.txt") }, Paths(stock));
        Assert.True(File.Exists(Path.Combine(t.Docs, "new_b.txt")) && Directory.Exists(kept));
    }

    [Fact]
    public void PasteCopiesTheClipboardFilesIntoTheFolder()
    {
        using var t = new TestFolder();
        string source = t.File("elsewhere/a.txt");
        var dir = new Manager().currentDirectory[0];
        // Paths are passed as a StringCollection. The file is copied, not moved.
        dir.PasteFromClipboard(new StringCollection { source });
        Assert.True(File.Exists(t.Docs + "\\" + "a.txt"));
        Assert.True(File.Exists(source));
    }

    [Fact]
    public void SaveThenLoadKeepsSettingsListsCountAndPrograms()
    {
        using var t = new TestFolder();
        string sub = t.Folder("sub"), file = t.File("a.txt"), newer = t.File("b.txt"), program = t.File("tool.exe");
        var m = new Manager();
        m.setting.homePath = sub;
        m.setting.firstPath[1] = sub;
        m.setting.historyExtention[1] = "txt";
        m.setting.firstMode = EnumMode.History;
        m.favorite[4].AddByFullPath(sub);
        m.history[1].Add(file);
        m.history[1].Add(newer);
        m.exeManager.Add(program);
        // save.xml held a start count of 1, and building the Manager raised it to 2.
        Assert.Equal(2, m.setting.startCount);
        Assert.True(m.Save());

        var loaded = new Manager();
        // The second Manager reads the saved 2 and raises it to 3.
        Assert.Equal((sub, EnumMode.History, 3), (loaded.setting.homePath, loaded.setting.firstMode, loaded.setting.startCount));
        // Tab 1 starts in its firstPath, while tab 0 still starts in Docs.
        Assert.Equal(sub, loaded.currentDirectory[1].FullPath);
        Assert.Equal(t.Docs, loaded.currentDirectory[0].FullPath);
        Assert.Equal("txt", loaded.history[1].AddFilter);
        Assert.Equal(new[] { sub }, Paths(loaded.favorite[4]));
        // History keeps the newest first: b.txt was added after a.txt.
        Assert.Equal(new[] { newer, file }, Paths(loaded.history[1]));
        Assert.Equal(new[] { program }, loaded.exeManager.exeFiles.Select(x => x.Path));
    }

    [Fact]
    public void ADeletedPathLeavesEveryStockAndFavourite()
    {
        using var t = new TestFolder();
        string file = t.File("a.txt"), other = t.File("b.txt");
        var m = new Manager();
        m.stock[0].AddByFullPath(file);
        m.stock[3].AddByFullPath(other);
        m.stock[3].AddByFullPath(file);
        m.favorite[4].AddByFullPath(file);
        // The path leaves every stock and favourite that holds it.
        m.OnDeleteFD(file);
        Assert.Empty(m.stock[0].FDInfos);
        Assert.Equal(new[] { other }, Paths(m.stock[3]));
        // The entry left in stock[3] takes its letter again from "A".
        Assert.Equal("A", m.stock[3].FDInfos[0].AcceralatorInStockPanel);
        Assert.Empty(m.favorite[4].FDInfos);
    }
}
