/*
 * Holds one rename preset (pattern, replacement and description) and a selection flag. Only
 * IsSelect raises change notifications, so the view can follow which preset is chosen.
 */
namespace StockFiler_MVVM.Model {
    internal class RegexSample : StockFiler.NotificationObject {
        bool _isSelect;

        public RegexSample(string _pattern, string _replacement, string _discription, bool _isSelect) {
            Pattern = _pattern;
            Replacement = _replacement;
            Discription = _discription;
            IsSelect = _isSelect;
        }

        public string Pattern { get; set; }
        public string Replacement { get; set; }
        public string Discription { get; set; }
        public bool IsSelect { get => _isSelect; set => SetProperty(ref _isSelect, value); }
    }
}
