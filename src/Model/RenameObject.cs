/*
 * Pairs an entry's name before and after a planned rename, extension included.
 */
namespace StockFiler_MVVM.Model {
    class RenameObject {
        public RenameObject(string beforeName, string afterName) {
            BeforeName = beforeName;
            AfterName = afterName;
        }

        public string BeforeName { get; set; }
        public string AfterName { get; set; }
    }
}
