using StockFiler_MVVM.Model;
using Xunit;

// Every test moves the working folder and HOME, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StockFiler.Tests;

/// <summary>
/// A temporary HOME with its Documents folder (where each tab starts) and a working folder that
/// holds save.xml, with a start count of 1 so that the registry is not read.
/// </summary>
public sealed class TestFolder : IDisposable
{
    public readonly string Root;
    public readonly string Docs;

    public TestFolder(string save = "<Root><startCount>1</startCount></Root>")
    {
        Root = Path.Combine(Path.GetTempPath(), "stockfiler-" + Guid.NewGuid().ToString("N"));
        Docs = Path.Combine(Root, "home", "Documents");
        Directory.CreateDirectory(Docs);
        Directory.CreateDirectory(Path.Combine(Root, "work"));
        Environment.SetEnvironmentVariable("HOME", Path.Combine(Root, "home"));
        Environment.CurrentDirectory = Path.Combine(Root, "work");
        System.IO.File.WriteAllText("save.xml", save);
    }

    public string File(string relativePath)
    {
        string path = Path.Combine(Docs, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        System.IO.File.WriteAllText(path, relativePath);
        return path;
    }

    public string Folder(string relativePath) => Directory.CreateDirectory(Path.Combine(Docs, relativePath)).FullName;

    /// <summary>The shortcut of the listed entry with this path.</summary>
    internal static string Acc(DirectoryBase list, string fullPath) => list.FDInfos.Single(x => x.FullPath == fullPath).Acceralator;

    internal static string[] Paths(DirectoryBase list) => list.FDInfos.Select(x => x.FullPath).ToArray();

    /// <summary>The names of the properties that this entry raises a change of, as a row listens.</summary>
    internal static List<string> Changes(FDInfo entry)
    {
        var names = new List<string>();
        entry.PropertyChanged += (s, e) => names.Add(e.PropertyName);
        return names;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = Path.GetTempPath();
        Directory.Delete(Root, true);
    }
}
