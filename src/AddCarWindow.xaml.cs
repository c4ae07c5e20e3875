/*
 * Collects a new car's name, make, model, year and mileage from the window's text boxes, checks
 * them, and passes a Car to CarRepository.AddCar, which writes it to the database. A failed check
 * shows a CustomMessageBox and leaves the window open so the input can be corrected. The window
 * closes itself only after the insert reports a row added. The title bar handlers give the
 * borderless window its own minimize, close and drag behaviour.
 */
using CarMate01.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CarMate01
{
    public partial class AddCarWindow : Window
    {
        /// <summary>
        /// Created once per window; the repository opens a fresh connection on each call, so
        /// holding it keeps no database connection open.
        /// </summary>
        private CarRepository carRepository;
        public AddCarWindow()
        {
            InitializeComponent();
            carRepository = new CarRepository();
        }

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
            // DragMove may only be called while the left button is down, so the button state is
            // checked before starting the drag.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Whitespace-only input counts as empty, so a field holding only spaces is
                // rejected here before any parsing.
                if (string.IsNullOrWhiteSpace(carName.Text) ||
                    string.IsNullOrWhiteSpace(carMake.Text) ||
                    string.IsNullOrWhiteSpace(carModel.Text) ||
                    string.IsNullOrWhiteSpace(carYear.Text) ||
                    string.IsNullOrWhiteSpace(carMileage.Text))
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Please enter all information.");
                    customMessageBox.ShowDialog();
                }
                else
                {
                    // Both values must parse as whole numbers; text such as "12.5" or "abc" fails
                    // TryParse and falls to the message in the outer else branch.
                    if (int.TryParse(carYear.Text, out int year) && int.TryParse(carMileage.Text, out int mileage))
                    {
                        bool newCarAdded;

                        // Accepted years run from 1887 up to the current year, and mileage from 0
                        // to 5000000 inclusive; for example, 1886 is rejected while 1887 passes.
                        if (year <= 1886 || year > DateTime.Now.Year || mileage < 0 || mileage > 5000000)
                        {
                            CustomMessageBox customMessageBox = new CustomMessageBox("Year and mileage must be within valid range.");
                            customMessageBox.ShowDialog();
                            newCarAdded = false;
                        }
                        else if (carName.Text.Length > 15)
                        {
                            // The name length is checked only after the numeric ranges, so a car
                            // failing both checks sees only the range message.
                            CustomMessageBox customMessageBox = new CustomMessageBox("Car name cannot be longer than 15 characters.");
                            customMessageBox.ShowDialog();
                            newCarAdded = false;
                        }
                        else
                        {
                            Car newCar = new Car(carName.Text, carMake.Text, carModel.Text, year, mileage);
                            // AddCar catches its own exceptions and returns false, so a database
                            // failure arrives here as a false result rather than through the catch
                            // blocks below.
                            newCarAdded = carRepository.AddCar(newCar);
                        }

                        if (newCarAdded)
                        {
                            CustomMessageBox customMessageBox = new CustomMessageBox("New car was added to the garage.");
                            customMessageBox.ShowDialog();

                            // The window closes only after the success message, so on any failure
                            // it stays open and keeps the entered text.
                            this.Close();
                        }
                        else
                        {
                            CustomMessageBox customMessageBox = new CustomMessageBox("Failed to add the car. Please try again.");
                            customMessageBox.ShowDialog();
                        }
                    }
                    else
                    {
                        CustomMessageBox customMessageBox = new CustomMessageBox("Please enter valid numbers for year and mileage.");
                        customMessageBox.ShowDialog();
                    }
                }
            }
            catch (ArgumentException ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox(ex.Message);
                customMessageBox.ShowDialog();
            }
            catch (Exception ex)   
            {
                CustomMessageBox customMessageBox = new CustomMessageBox(ex.Message);
                customMessageBox.ShowDialog();
            }
            
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }


}
