/*
 * Moves keyboard focus by matching strings. Each TextBox, ComboBox or Button carries a fixed
 * Acceralator string and can also take a SelectedAcceralator value. When SelectedAcceralator
 * changes on a control, the control is made focusable and focused only if its own Acceralator
 * equals the new value, and a TextBox or ComboBox is also made editable. An empty value is
 * ignored, except that a Button takes focus on it.
 */
using System.Windows;
using System.Windows.Controls;

namespace StockFiler_MVVM.Views.Behaviors {
    class FocusControlBehavior {
        #region 唯一のアクセラレータ

        /// <summary>
        /// The fixed key for this control, compared with SelectedAcceralator in the change
        /// callback. It defaults to empty.
        /// </summary>
        public static readonly DependencyProperty AcceralatorProperty =
            DependencyProperty.RegisterAttached("Acceralator", typeof(string), typeof(FocusControlBehavior), new PropertyMetadata(string.Empty));

        public static string GetAcceralator(DependencyObject target) {
            return (string)target.GetValue(AcceralatorProperty);
        }
        public static void SetAcceralator(DependencyObject target, string value) {
            target.SetValue(AcceralatorProperty, value);
        }
        #endregion

        #region 選択されたアクセラレータ
        public static readonly DependencyProperty SelectedAcceralatorProperty =
        DependencyProperty.RegisterAttached("SelectedAcceralator", typeof(string), typeof(FocusControlBehavior),
            new PropertyMetadata(string.Empty,new PropertyChangedCallback(onSelectedAcceralatorPropertyChanged)));

        /// <summary>
        /// Runs on the control whose SelectedAcceralator changed, and only on a real change.
        /// Setting "A" when the value is already "A" does not focus the control again. Targets
        /// other than the three control kinds are ignored.
        /// </summary>
        static void onSelectedAcceralatorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            TextBox textBox = d as TextBox;
            ComboBox comboBox = d as ComboBox;
            Button button = d as Button;
            if(textBox is not null) {
                // Empty means nothing is selected, so the text box is left as it is.
                if((string)e.NewValue == string.Empty) { return; }
                if ((string)e.NewValue == GetAcceralator(d)) {
                    textBox.Focusable = true;
                    textBox.IsReadOnly = false;
                    textBox.Focus();
                }
            } else if(comboBox is not null) {
                if ((string)e.NewValue == string.Empty) { return; }
                if ((string)e.NewValue == GetAcceralator(d)) {
                    comboBox.Focusable = true;
                    comboBox.IsReadOnly = false;
                    comboBox.Focus();
                }
            }else if(button is not null) {
                // Unlike the other two kinds, a Button takes focus when the value is cleared to
                // empty, whatever its own Acceralator is.
                if((string)e.NewValue == string.Empty) { 
                    button.Focus();
                    return; 
                }
                if ((string)e.NewValue == GetAcceralator(d)) {
                    button.Focusable = true;
                    button.Focus();
                }
            }
        }
        public static string GetSelectedAcceralator(DependencyObject target) {
            return (string)target.GetValue(SelectedAcceralatorProperty);
        }
        public static void SetSelectedAcceralator(DependencyObject target, string value) {
            target.SetValue(SelectedAcceralatorProperty, value);
        }
        #endregion
    }
}
