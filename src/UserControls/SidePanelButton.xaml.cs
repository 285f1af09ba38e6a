/*
 * Code-behind for a side-panel button whose shortcut, icon, text, command and two modes are
 * dependency properties, so XAML can bind them. IsSameMode is a plain property comparing the two
 * modes. A change to either mode runs OnModeChanged, which raises PropertyChanged for IsSameMode
 * so bindings and triggers reading it refresh. With the default values, Folder against History, it
 * starts false.
 */
using StockFiler.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace StockFiler_MVVM.UserControls
{
    /// <summary>
    /// SidePanelButton.xaml.csの相互作用ロジック
    /// </summary>
    public partial class SidePanelButton : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only for IsSameMode; the dependency properties notify through WPF's own property
        /// system.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;



        #region 外部公開プロパティ
        public string Acceralator
        {
            get { return (string)GetValue(AcceralatorProperty); }
            set { SetValue(AcceralatorProperty, value); }
        }

        public static readonly DependencyProperty AcceralatorProperty =
            DependencyProperty.Register(
                "Acceralator",
                typeof(string),
                typeof(SidePanelButton),
                new PropertyMetadata(string.Empty)
            );


        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                "Icon",
                typeof(string),
                typeof(SidePanelButton),
                new PropertyMetadata(string.Empty)
            );


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text",
                typeof(string),
                typeof(SidePanelButton),
                new PropertyMetadata(string.Empty)
            );


        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(SidePanelButton),
                new PropertyMetadata(null)
            );


        /// <summary>
        /// The mode chosen for the panel as a whole, compared against AssignedMode.
        /// </summary>
        public EnumMode SelectedMode
        {
            get { return (EnumMode)GetValue(SelectedModeProperty); }
            set { SetValue(SelectedModeProperty, value); }
        }

        public static readonly DependencyProperty SelectedModeProperty=
            DependencyProperty.Register(
                "SelectedMode",
                typeof(EnumMode),
                typeof(SidePanelButton),
                new PropertyMetadata(EnumMode.Folder, OnModeChanged)
            );


        /// <summary>
        /// The mode this button stands for; it matches SelectedMode when the button's mode is the
        /// one chosen.
        /// </summary>
        public EnumMode AssignedMode
        {
            get { return (EnumMode)GetValue(AssignedModeProperty); }
            set { SetValue(AssignedModeProperty, value); }
        }

        /// <summary>
        /// Registers the same change callback as SelectedMode, so a change to either mode updates
        /// IsSameMode.
        /// </summary>
        public static readonly DependencyProperty AssignedModeProperty =
            DependencyProperty.Register(
                "AssignedMode",
                typeof(EnumMode),
                typeof(SidePanelButton),
                new PropertyMetadata(EnumMode.History, OnModeChanged)
            );
        #endregion


        #region Trigger
        /// <summary>
        /// Computed on every read; a change of either mode raises its change notification.
        /// </summary>
        public bool IsSameMode
        {
            get
            {
                return SelectedMode==AssignedMode;
            }
        }
        /// <summary>
        /// Both mode properties are registered on SidePanelButton, so d is the button whose mode
        /// changed.
        /// </summary>
        static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (SidePanelButton)d;
            button.PropertyChanged?.Invoke(button, new PropertyChangedEventArgs(nameof(IsSameMode)));
        }
        #endregion

        public SidePanelButton()
        {
            // Loads the control's XAML content.
            InitializeComponent();
        }
    }
}
