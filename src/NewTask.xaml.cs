/*
 * Dialog for adding a maintenance task to one car. Save checks that the required text boxes are
 * filled, parses the two numbers, bounds them against fixed limits and the car's current mileage,
 * builds a Task for the car's Id and passes it to TaskRepository.AddTask. The dialog closes with a
 * true DialogResult only when AddTask reports success. Every failure shows a CustomMessageBox and
 * leaves the window open.
 */
using CarMate01.Models;
using System;
using System.Windows;
using System.Windows.Input;

namespace CarMate01
{
    public partial class NewTask : Window
    {
        /// <summary>
        /// The same Car object the caller passed in. Its Id becomes the new task's VehicleId, and
        /// its Mileage is the upper bound for LastDone.
        /// </summary>
        Car _car;
        TaskRepository taskRepository = new TaskRepository();

        public NewTask(Car car)
        {
            _car = car;
            _car.Id = car.Id;
            InitializeComponent();
            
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
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            bool IsSaved = Save();

            if (IsSaved)
            {
                // WPF allows DialogResult to be set only on a window opened with ShowDialog, so
                // this window must be shown modally.
                this.DialogResult = IsSaved;
                this.Close();
            }
        }

        public bool Save()
        {
            try
            {
                // Description may be left blank. Only the name, interval and last-done fields are
                // required.
                if (string.IsNullOrWhiteSpace(NameTextBox.Text) || string.IsNullOrWhiteSpace(Interval.Text) || string.IsNullOrWhiteSpace(LastDoneMileageTextBox.Text))
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Please fill in all the required fields.", false);
                    customMessageBox.ShowDialog();
                    return false;
                }

                // Extract values
                string name = NameTextBox.Text;
                string description = DescriptionTextBox.Text;
                // Non-numeric text such as "12a" throws FormatException, which is handled below. A
                // number too large for int throws OverflowException and reaches the general catch.
                int interval = int.Parse(Interval.Text);
                int lastDone = int.Parse(LastDoneMileageTextBox.Text);

                // The accepted range is 1 to 1,000,000 inclusive.
                if (interval < 1 || interval > 1000000)
                {
                    CustomMessageBox CustomMessageBox = new CustomMessageBox("Interval input value out of range, please try again.", false);
                    CustomMessageBox.ShowDialog();
                    return false;
                }

                // For a car at 80000, entering 85000 is rejected, while 0 through 80000 is
                // accepted.
                if (lastDone < 0 || lastDone > _car.Mileage)
                {
                    CustomMessageBox CustomMessageBox = new CustomMessageBox("Last done mileage input value out of range, please try again.", false);
                    CustomMessageBox.ShowDialog();
                    return false;
                }

                // Create Task object
                Task task = new Task(_car.Id, name, description, interval, lastDone);
                task.VehicleId = _car.Id;

                // Attempt to add task
                return taskRepository.AddTask(task);
            }
            catch (FormatException ex)
            {
                CustomMessageBox CustomMessageBox = new CustomMessageBox("Format exception: " + ex.Message,false);
                CustomMessageBox.ShowDialog();
               
                return false;
            }
            catch (Exception ex)
            {
                // Catches the remaining exceptions, such as overflow from int.Parse,
                // ArgumentException from Task setters, and anything thrown by AddTask.
                CustomMessageBox CustomMessageBox = new CustomMessageBox(ex.Message, false);
                CustomMessageBox.ShowDialog();
                return false;
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so ShowDialog returns false to the caller.
            Close();
        }
    }
}
