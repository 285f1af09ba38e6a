/*
 * Animates grid columns open and closed when the panel display mode changes. Two attached
 * properties carry an EnumIndicatePanel value on a ColumnDefinition. For the main property,
 * MainPanelOnly and Both count as shown; for the stock property, StockPanelOnly and Both count as
 * shown. Each change callback works out whether the column was shown before and after the change.
 * Only a switch between hidden and shown starts a 100 ms animation of the column width between 0
 * and 1 star, so changes that keep the column shown or keep it hidden do nothing. Both properties
 * default to Both, so a column starts as shown.
 */
using StockFiler.ViewModels;
using StockFiler_MVVM.Animations;
using StockFiler_MVVM.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace StockFiler_MVVM.Views.Behaviors {
    class GridAnimationBehavior {
        #region メインファイラーグリッドアニメーション管理
        public static readonly DependencyProperty MainPanelGridAnimationProperty =
            DependencyProperty.RegisterAttached("MainPanelGridAnimation",
                typeof(EnumIndicatePanel), typeof(GridAnimationBehavior),
                new PropertyMetadata(EnumIndicatePanel.Both, new PropertyChangedCallback(onMainGridAnimationPropertyChanged)));

        public static EnumIndicatePanel GetMainPanelGridAnimation(DependencyObject target) {
            return (EnumIndicatePanel)target.GetValue(MainPanelGridAnimationProperty);
        }

        public static void SetMainPanelGridAnimation(DependencyObject target, EnumIndicatePanel value) {
            target.SetValue(MainPanelGridAnimationProperty, value);
        }

        /// <summary>
        /// Example: going from Both to StockPanelOnly gives oldCheck true and newCheck false, so
        /// the main column closes. Going from Both to MainPanelOnly leaves both flags true, and
        /// nothing runs.
        /// </summary>
        static void onMainGridAnimationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            // Other targets are ignored because the animation drives
            // ColumnDefinition.WidthProperty.
            if (d is not ColumnDefinition) { return; }

            if (e.OldValue == e.NewValue) { return; }
            // oldCheck and newCheck record whether this column counts as shown under the old value
            // and under the new value.
            bool oldCheck = false;
            if (((EnumIndicatePanel)e.OldValue == EnumIndicatePanel.MainPanelOnly)
                || ((EnumIndicatePanel)e.OldValue == EnumIndicatePanel.Both)) {
                oldCheck = true;
            }
            bool newCheck = false;
            if (((EnumIndicatePanel)e.NewValue == EnumIndicatePanel.MainPanelOnly)
                || ((EnumIndicatePanel)e.NewValue == EnumIndicatePanel.Both)) {
                newCheck = true;
            }

            if (oldCheck == false) {//開くアニメーション
                if (newCheck == true) {
                    GridOpenAnimation(d as ColumnDefinition);
                }
            }
            if (oldCheck == true) {//閉じるアニメーション
                if (newCheck == false) {
                    GridCloseAnimation(d as ColumnDefinition);
                }
            }
        }
        #endregion

        #region ストックパネルアニメーション管理
        public static readonly DependencyProperty StockPanelGridAnimationProperty =
            DependencyProperty.RegisterAttached("StockPanelGridAnimation",
                typeof(EnumIndicatePanel), typeof(GridAnimationBehavior),
                new PropertyMetadata(EnumIndicatePanel.Both, new PropertyChangedCallback(onStockGridAnimationPropertyChanged)));

        public static EnumIndicatePanel GetStockPanelGridAnimation(DependencyObject target) {
            return (EnumIndicatePanel)target.GetValue(StockPanelGridAnimationProperty);
        }

        public static void SetStockPanelGridAnimation(DependencyObject target, EnumIndicatePanel value) {
            target.SetValue(StockPanelGridAnimationProperty, value);
        }

        /// <summary>
        /// Mirror of the main-column callback, keyed on StockPanelOnly. Going from Both to
        /// MainPanelOnly closes the stock column, and going from MainPanelOnly back to Both opens
        /// it.
        /// </summary>
        static void onStockGridAnimationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is not ColumnDefinition) { return; }

            if (e.OldValue == e.NewValue) { return; }
            bool oldCheck = false;
            if (((EnumIndicatePanel)e.OldValue == EnumIndicatePanel.StockPanelOnly)
                || ((EnumIndicatePanel)e.OldValue == EnumIndicatePanel.Both)) {
                oldCheck = true;
            }
            bool newCheck = false;
            if (((EnumIndicatePanel)e.NewValue == EnumIndicatePanel.StockPanelOnly)
                || ((EnumIndicatePanel)e.NewValue == EnumIndicatePanel.Both)) {
                newCheck = true;
            }

            if (oldCheck == false) {//開くアニメーション
                if (newCheck == true) {
                    GridOpenAnimation(d as ColumnDefinition);
                }
            }
            if (oldCheck == true) {//閉じるアニメーション
                if (newCheck == false) {
                    GridCloseAnimation(d as ColumnDefinition);
                }
            }
        }
        #endregion
        /// <summary>
        /// Animates Width from 0 to 1 star over 100 ms, using a new storyboard on each call. The
        /// start value is fixed at 0 star and is not read from the column's current width.
        /// </summary>
        static void GridOpenAnimation(ColumnDefinition cd) {
            GridLengthAnimation animation = new GridLengthAnimation() {
                From = new GridLength(0, GridUnitType.Star),
                To = new GridLength(1, GridUnitType.Star),
                Duration = new System.TimeSpan(0, 0, 0, 0, 100)
            };
            Storyboard storyboard = new Storyboard();
            // Targeting the column object directly lets the storyboard run without a name scope or
            // a containing element.
            Storyboard.SetTarget(animation, cd);
            Storyboard.SetTargetProperty(animation, new PropertyPath(ColumnDefinition.WidthProperty));
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
        /// <summary>
        /// Reverse of GridOpenAnimation: the width goes from 1 star down to 0 star in 100 ms, also
        /// on a new storyboard each call.
        /// </summary>
        static void GridCloseAnimation(ColumnDefinition cd) {
            GridLengthAnimation animation = new GridLengthAnimation() {
                From = new GridLength(1, GridUnitType.Star),
                To = new GridLength(0, GridUnitType.Star),
                Duration = new System.TimeSpan(0, 0, 0, 0, 100)
            };
            Storyboard storyboard = new Storyboard();
            Storyboard.SetTarget(animation, cd);
            Storyboard.SetTargetProperty(animation, new PropertyPath(ColumnDefinition.WidthProperty));
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }
}
