/*
 * Animates a GridLength property from From to To. WPF calls GetCurrentValue on each clock tick,
 * which blends the two numbers by the clock's progress and ignores the default origin and
 * destination values.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace StockFiler_MVVM.Animations
{
    public class GridLengthAnimation : AnimationTimeline
    {
        public GridLengthAnimation() { }

        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register(
                "From",
                typeof(GridLength),
                typeof(GridLengthAnimation)
            );

        public GridLength From
        {
            get { return (GridLength)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        public static readonly DependencyProperty ToProperty =
           DependencyProperty.Register(
               "To",
               typeof(GridLength),
               typeof(GridLengthAnimation)
           );

        public GridLength To
        {
            get { return (GridLength)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        public override Type TargetPropertyType
        {
            get { return typeof(GridLength); }
        }

        /// <summary>
        /// Freezable calls this to get a fresh instance when it clones the animation.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        public override object GetCurrentValue(object defaultOriginValue,
                                       object defaultDestinationValue,
                                       AnimationClock animationClock)
        {
            // Only the numbers are read and the unit of From is ignored. The result is Star if To
            // is Star and Pixel otherwise, so a To of Auto yields pixels.
            Double fromVal = From.Value;
            Double toVal = To.Value;

            // Both branches give the same linear blend. For example, From 200, To 50 and progress
            // 0.25 give 0.75 × 150 + 50 = 162.5.
            if (fromVal > toVal)
                return new GridLength(((1 - animationClock.CurrentProgress.Value) * (fromVal - toVal)) + toVal, To.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
            else
                return new GridLength((animationClock.CurrentProgress.Value * (toVal - fromVal)) + fromVal, To.IsStar ? GridUnitType.Star : GridUnitType.Pixel);
        }
    }
}
