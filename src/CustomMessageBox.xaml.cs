/*
 * Shows a borderless modal message dialog with either a single Ok button or a Confirm and Cancel
 * pair. It records in Result which button closed it, for the caller to read after ShowDialog
 * returns. Its own title bar handlers provide minimize, close and dragging of the window.
 */
using System.Windows;
using System.Windows.Input;

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for CustomMessageBox.xaml
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        /// <summary>
        /// Ok is the first member, so it is also the default value of Result.
        /// </summary>
        public enum CustomMessageBoxResult { Ok, Confirm, Cancel }
        private void MinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // DragMove only works while the left button is held, so the state check keeps it
                // from being called at any other time.
                DragMove();
            }
        }
        /// <summary>
        /// Closing through the title bar close button leaves this at its default, Ok, so a caller
        /// in confirm mode then sees neither Confirm nor Cancel.
        /// </summary>
        public CustomMessageBoxResult Result { get; private set; }

        public CustomMessageBox(string message, bool showConfirmCancel = false)
        {
            InitializeComponent();
            MessageText.Text = message;
            // The flag picks one of the two button sets, making exactly one set visible and
            // collapsing the other.
            if (showConfirmCancel)
            {
                ConfirmButton.Visibility = Visibility.Visible;
                CancelButton.Visibility = Visibility.Visible;
                OkButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                ConfirmButton.Visibility = Visibility.Collapsed;
                CancelButton.Visibility = Visibility.Collapsed;
                OkButton.Visibility = Visibility.Visible;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Ok;
            Close();
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Confirm;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Cancel;
            Close();
        }
    }
}
