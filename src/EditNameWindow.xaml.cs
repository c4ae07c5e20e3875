/*
 * This is a modal dialog that renames a car. Save rejects an empty name or an unchanged name,
 * writes the new name through CarRepository.EditName, and then copies it into the Car object
 * supplied by the caller. A successful save sets DialogResult to true, which closes the window,
 * and the caller reads the same object back through ReturnCar. Cancel and the close button leave
 * DialogResult null, so the caller does nothing.
 */
using CarMate01.Classes;
using CarMate01.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for EditNameWindow.xaml
    /// </summary>
    public partial class EditNameWindow : Window
    {
        public EditNameWindow(Car car)
        {
            DataContext = car;
            _car = car;
            InitializeComponent();
        }
        private CarRepository carRepository = new CarRepository();
        private Car _car;
        private void MinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            // Close the window
            Close();
        }
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// A failed save leaves DialogResult unset, so the window stays open for another try.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            bool saved = Save();
            if (saved) { DialogResult = saved; };
        }
        public Car ReturnCar()
        {
            return _car;
        }
        public bool Save()
        {
            try
            {
                // Names made up only of whitespace count as empty. A name with leading or trailing
                // spaces is kept exactly as typed.
                if (string.IsNullOrWhiteSpace(NewNameTextBox.Text))
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Name cannot be empty.", false);
                    customMessageBox.ShowDialog();
                    return false;
                }
                string updatedName = NewNameTextBox.Text;
                // The comparison is exact and case-sensitive. For example, changing "Golf" to
                // "golf" counts as a new name and is saved.
                if (_car.Name == updatedName)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("New name can't be the same as current name.", false);
                    customMessageBox.ShowDialog();
                    return false;
                }
                if (carRepository.EditName(_car.Id, updatedName))
                {
                    // The in-memory Car changes only when the repository reports success.
                    _car.Name = updatedName;
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch (FormatException ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Format exception: " + ex.Message, false);
                customMessageBox.ShowDialog();
                
                return false;
            }
            catch (Exception ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox(ex.Message, false);
                customMessageBox.ShowDialog();
                return false;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
