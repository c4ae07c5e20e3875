/*
 * Main window that lists the stored cars in a grid and opens modal dialogs to add a car or view
 * one. The DatabaseQueries field initializer runs before the constructor body, so the schema is
 * ready before the repository is created. After each dialog closes, LoadCars reloads every car
 * from CarRepository and toggles between the grid and the "no cars" text.
 */
using CarMate01.Classes;
using CarMate01.Models;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CarMate01
{
    public partial class MainWindow : Window
    {
        private readonly CarRepository carRepository;
        /// <summary>
        /// Field initializers run before the constructor body, so this creates the file and tables
        /// before InitializeComponent and CarRepository.
        /// </summary>
        DatabaseQueries databaseQueries = new DatabaseQueries();

        public MainWindow()
        {
            databaseQueries.InitializeDatabase();
            InitializeComponent();

            // Must be assigned before LoadCars, which dereferences it. It is readonly, so it
            // cannot be swapped later.
            carRepository = new CarRepository();

            LoadCars();
        }

        private void AddCarButton_Click(object sender, RoutedEventArgs e)
        {
            
            AddCarWindow addCarWindow = new AddCarWindow();
            // ShowDialog blocks until the dialog closes, so the LoadCars call that follows sees
            // any car that was just added.
            addCarWindow.ShowDialog();
            LoadCars();
        }

        private void CarImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is at least 1 for any press, so a single click opens the details window.
            if (e.ClickCount >0)
            {
                // The image's DataContext is the row's item, which is a Car because the grid is
                // bound to a List<Car>. The cast throws if it is anything else.
                OpenCarDetails((Car)((Image)sender).DataContext);
            }
        }

        private void CarNameText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 0)
            {
                OpenCarDetails((Car)((TextBlock)sender).DataContext);
            }
        }

        private void OpenCarDetails(Car selectedCar)
        {

            CarDetails carDetailsWindow = new CarDetails(selectedCar);
            carDetailsWindow.ShowDialog();
            LoadCars();
            
        }

        private void LoadCars()
        {
            try
            {
                // Fetch cars using the repository
                List<Car> cars = carRepository.GetAllCars();

                // Both null and an empty list take the else branch.
                if (cars != null && cars.Count > 0)
                {
                    NoCarsTextBlock.Visibility = Visibility.Collapsed;
                    CarDataGrid.Visibility = Visibility.Visible;
                    CarDataGrid.ItemsSource = cars;
                }
                else
                {
                    NoCarsTextBlock.Visibility = Visibility.Visible;
                    CarDataGrid.Visibility = Visibility.Collapsed;
                    CarDataGrid.ItemsSource = null; // Ensure the ItemsSource is null when there are no cars
                }
            }
            catch (Exception ex)
            {
                // On failure the grid keeps whatever it showed before, and only the error dialog
                // appears.
                CustomMessageBox customMessageBox = new CustomMessageBox("Error loading cars: " + ex.Message, false);
                customMessageBox.ShowDialog();
            }
        }
        private void MinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws if the left button is not down, hence the ButtonState check.
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }
    }
}
