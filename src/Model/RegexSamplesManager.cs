/*
 * Holds the preset rename patterns and tracks which one is chosen. Setting SelectedSample clamps
 * the index into the list and then marks only that preset as selected.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using StockFiler;

namespace StockFiler_MVVM.Model {
    internal class RegexSamplesManager : NotificationObject {

        int _selectedSample;

        public ObservableCollection<RegexSample> RegexSamples { get; set; }
        public int SelectedSample {
            get => _selectedSample;
            set {
                // Out-of-range values are clamped, not rejected: -1 selects the first preset and
                // 10 selects the last of four.
                if (value < 0) _selectedSample = 0;
                else if (value >= RegexSamples.Count) _selectedSample = RegexSamples.Count - 1;
                else _selectedSample = value;
                RefrectSelectedSample();
            }
        }


        public RegexSamplesManager() {
            RegexSamples = new ObservableCollection<RegexSample>();

            // In a replacement, /digits marks a serial number whose width is the digit count, and
            // /d{format} marks a date. Stock.CreateRenameObjects expands both, so /01_$1 turns
            // "memo" into "01_memo" for the first entry.
            RegexSamples.Add(new RegexSample(@"(.+)", @"/1_$1", @"先頭に連番(1桁)", false));
            RegexSamples.Add(new RegexSample(@"(.+)", @"/01_$1", @"先頭に連番(2桁)", false));
            RegexSamples.Add(new RegexSample(@"(.+)", @"/001_$1", @"先頭に連番(3桁)", false));
            RegexSamples.Add(new RegexSample(@"(.+)", @"$1_/d{yyyyMMdd}", @"末尾に日付", false));

            SelectedSample = 0;
        }

        private void RefrectSelectedSample() {
            for (int i = 0; i < RegexSamples.Count; ++i) {
                if (SelectedSample == i) {
                    RegexSamples[i].IsSelect = true;
                }
                else {
                    RegexSamples[i].IsSelect = false;
                }
            }
        }

        public RegexSample GetSelectedRegexSample() {
            return RegexSamples[SelectedSample];
        }
    }
}
