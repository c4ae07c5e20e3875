/*
 * This is a modal dialog that raises a car's mileage. Save checks the typed value, writes it
 * through CarRepository.EditMileage, and only then copies it into the Car object that the caller
 * passed in. A successful save sets DialogResult to true, which closes the window. The caller then
 * reads the same Car back through ReturnCar. Cancel and the close button leave DialogResult null,
 * so the caller's "== true" check fails.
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
    /// Interaction logic for EditMileageWindow.xaml
    /// </summary>
    public partial class EditMileageWindow : Window
    {
        public EditMileageWindow(Car car)
        {
            DataContext = car;
            _car= car;
            InitializeComponent();
        }
        
        private CarRepository carRepository = new CarRepository();
        private Car _car;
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
                this.DragMove();
            }
        }
        /// <summary>
        /// Setting DialogResult on a window opened with ShowDialog closes it. After a failed save
        /// the window stays open so the user can correct the value.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            bool saved = Save();
            if (saved) { this.DialogResult = saved; };
        }        
        public Car ReturnCar()
        {
            return _car;
        }
        public bool Save()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(NewMileageTextBox.Text))
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Mileage cannot be empty.", false);
                    customMessageBox.ShowDialog();
                    return false;
                }
                // Text that is not a number throws FormatException and gets a specific message. A
                // value too large for an int throws OverflowException, which is handled by the
                // general catch.
                int updatedMileage = int.Parse(NewMileageTextBox.Text);
                // The new mileage must be strictly higher than the current one. For example, with
                // a current mileage of 50000, an input of 50000 is rejected and 50001 is accepted.
                if (_car.Mileage >= updatedMileage)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("New mileage has to be higher than the current value.", false);
                    customMessageBox.ShowDialog();
                    return false;
                }
                if (carRepository.EditMileage(_car.Id,updatedMileage))
                {
                    // The in-memory Car is updated only after the repository reports success, so a
                    // failed write leaves the car's value unchanged.
                    _car.Mileage = updatedMileage;                   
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
            this.Close();
        }
    }
}
