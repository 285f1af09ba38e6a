/*
 * Icon kinds: folder, link, common document and archive types, and Other.
 */
namespace StockFiler_MVVM.Model
{
    public enum EnumIcon { Folder, Link, Text, Excel, Word, PowerPoint,Pdf, Zip, Other }
}
