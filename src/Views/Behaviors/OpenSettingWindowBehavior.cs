/*
 * Opens the settings dialog when an Action is assigned to OpenSettingWindow on a Window. The
 * Setting attached property supplies the object given to a new SettingViewModel. After the modal
 * dialog closes the action is called. If the Setting is missing at that moment, the change is
 * dropped and nothing opens.
 */
using StockFiler_MVVM.Model;
using StockFiler_MVVM.ViewModels;
using System;
using System.Windows;

namespace StockFiler_MVVM.Views.Behaviors {
    class OpenSettingWindowBehavior {
        #region 設定ウィンドウのオープンコールバック

        public static readonly DependencyProperty OpenSettingWindowProperty =
            DependencyProperty.RegisterAttached("OpenSettingWindow", typeof(Action), typeof(OpenSettingWindowBehavior),
                new PropertyMetadata(null, new PropertyChangedCallback(onOpenSettingWindowCallbackPropertyChanged)));

        public static Action GetOpenSettingWindow(DependencyObject target) {
            return (Action)target.GetValue(OpenSettingWindowProperty);
        }
        public static void SetOpenSettingWindow(DependencyObject target, Action value) {
            target.SetValue(OpenSettingWindowProperty, value);
        }

        static void onOpenSettingWindowCallbackPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            Window window = d as Window;
            if (window is null) {
                return;
            }
            var callback = GetOpenSettingWindow(d);
            if (callback is null) {
                return;
            }
            // Setting is not watched. If it arrives after the action, the dialog does not open
            // until OpenSettingWindow changes again.
            var setting = GetSetting(d);
            if (setting is null) {
                return;
            }

            var settingWindow = new SettingWindow() {
                Owner = window
            };
            var settingViewModel = new SettingViewModel(setting);
            settingWindow.DataContext = settingViewModel;
            settingWindow.ShowDialog();
            callback();
        }
        #endregion

        #region 設定
        /// <summary>
        /// This property has no change callback; its value is only read when OpenSettingWindow
        /// changes.
        /// </summary>
        public static readonly DependencyProperty SettingProperty =
            DependencyProperty.RegisterAttached("Setting", typeof(Setting), typeof(OpenSettingWindowBehavior),
                new PropertyMetadata());

        public static Setting GetSetting(DependencyObject target) {
            return (Setting)target.GetValue(SettingProperty);
        }
        public static void SetSetting(DependencyObject target, Setting value) {
            target.SetValue(SettingProperty, value);
        }

        #endregion

    }
}
