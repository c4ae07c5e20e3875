/*
 * Lets the user change one maintenance task's interval and description, add or delete its work
 * logs, rename it or delete it, with the window bound to the task passed in. The interval and
 * description are recorded at open time, so Save writes only the values that differ. The result of
 * the last Save becomes the dialog result when the close button is used. After each log change,
 * the task's last-done value is refreshed, the data context is reset so bound fields redraw, and
 * the log list is reloaded from the database.
 */
using CarMate01.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Task = CarMate01.Models.Task;
using System.Text;

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for EditTaskWindow.xaml
    /// </summary>
    public partial class EditTaskWindow : Window
    {
        /// <summary>
        /// Each repository opens a connection per call, so these instances hold no open connection
        /// for the window's lifetime.
        /// </summary>
        private WorkLogRepository workLogRepository = new WorkLogRepository();
        private CarRepository carRepository = new CarRepository();
        private TaskRepository taskRepository = new TaskRepository();

        // Result of the last save, returned as the dialog result
        private bool save = true;

        // Reference to current task
        private Task _task;
        /// <summary>
        /// Recorded in the constructor and again after each Save; Save compares against them to
        /// decide which fields changed.
        /// </summary>
        private string originalDescription;
        private int originalInterval;

        // Reference to current car
        private Car _car;

        // List of work logs
        List<WorkLog> workLogs;

        /// <summary>
        /// DataContext is set before LoadWorkLogs, so the task fields are bound even if loading the
        /// logs shows an error.
        /// </summary>
        public EditTaskWindow(Task task, Car car)
        {
            InitializeComponent();

            _task = task;
            originalDescription = task.Description;
            originalInterval = task.Interval;
            _car = car;

            // Set the task editing window context
            this.DataContext = _task;

            // Get the logs from the db
            LoadWorkLogs();
        }

        // Minimize the edit task window
        private void MinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            // Close the window, sends the save flag
            DialogResult = save;
            this.Close();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        // Add a new log
        private void LogWorkButton_Click(object sender, RoutedEventArgs e)
        {
            LogWorkWindow logWorkWindow = new LogWorkWindow(_task, _car);
            logWorkWindow.ShowDialog();

            // DialogResult is a nullable bool, so comparing with true treats both false and null
            // as no log added.
            if (logWorkWindow.DialogResult == true)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("New log added successfully.");
                customMessageBox.ShowDialog();
            }

            // The new log can change when the task was last done, so that value is recomputed on
            // _task before the bindings are refreshed.
            taskRepository.FindLastDone(_task);

            //Reload task compont(textbox lasttaskdone wasn't updateing properly)
            this.DataContext = null;
            this.DataContext = _task;

            LoadWorkLogs();
        }

        // Delete specific log
        private void LogWorkDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox customMessageBox = new CustomMessageBox("Are you sure you want to delete this work log?", true);
            customMessageBox.ShowDialog();

            if (customMessageBox.Result == CustomMessageBox.CustomMessageBoxResult.Confirm)
            {
                // The delete button sits inside each list row, so its DataContext is the WorkLog
                // that the row displays.
                Button button = sender as Button;

                if (button != null)
                {
                    // Get the WorkLog settings from button that was clicked
                    WorkLog selectedItem = button.DataContext as WorkLog;

                    // Remove log
                    bool removed = workLogRepository.DeleteWorkLog(selectedItem);

                    if (removed)
                    {
                        CustomMessageBox customMessageBox1 = new CustomMessageBox("Work log was removed from the database.");
                        customMessageBox1.ShowDialog();
                    }
                }
            }

            // Only the last-done value is read back from the database, because deleting a log can
            // change it; the caller's task and its unsaved edits are kept.
            _task.LastDone = taskRepository.GetTask(_task.Id)?.LastDone ?? _task.LastDone;

            // Set the task editing window context
            this.DataContext = null;
            this.DataContext = _task;
            LoadWorkLogs();
        }

        // Save button event handler
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The result is kept for CloseWindow_Click, which hands it back as the dialog result.
            save = Save();
        }

        // Method that saves the interval and description if they were changed
        public bool Save()
        {
            try
            {
                // Create StringBuilders reports
                StringBuilder reportsSuccess = new StringBuilder();

                StringBuilder reportsExc = new StringBuilder();

                // Initialize the number that will store the new interval
                int newInterval;

                // Parse the interval
                if (string.IsNullOrWhiteSpace(IntervalTextBox.Text))
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Interval cannot be empty.");
                    customMessageBox.ShowDialog();

                    return false;
                }

                // The interval is parsed from the text box, while the description is compared
                // directly on _task, so an interval that is not a whole number never reaches the
                // task.
                if (int.TryParse(IntervalTextBox.Text, out newInterval))
                {
                    if (newInterval != originalInterval)
                    {
                        _task.Interval = newInterval;

                        if (taskRepository.EditInterval(_task))
                            reportsSuccess.AppendLine("Interval updated successfully.");
                        else
                            reportsExc.AppendLine("Interval couldn't be updated");
                    }
                }
                else reportsExc.AppendLine("Interval wasn't be updated");

                if (originalDescription != _task.Description)
                {

                    if (taskRepository.EditDescription(_task))
                        reportsSuccess.AppendLine("Description updated successfully.");
                    else
                        reportsExc.AppendLine("Description couldn't be updated.");
                }

                // The recorded values are refreshed from _task whether or not the writes
                // succeeded, so the next Save compares against these values.
                originalInterval = _task.ReturnInterval();
                originalDescription = _task.ReturnDescription();

                // Successes are shown first and errors second, so a mixed outcome shows two boxes
                // and returns false.
                if (reportsSuccess.Length > 0)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox(reportsSuccess.ToString());
                    customMessageBox.ShowDialog();

                    if (reportsExc.Length == 0)
                        return true;
                }

                if (reportsExc.Length > 0)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox(reportsExc.ToString());
                    customMessageBox.ShowDialog();

                    return false;
                }

                return false;

            }
            catch (FormatException ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox($"Format exception: " + ex.Message);
                customMessageBox.ShowDialog();

                return false;
            }
            catch (Exception ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox(ex.Message);
                customMessageBox.ShowDialog();

                return false;
            }
        }

        /// <summary>
        /// Sorting ascending by mileage and then reversing puts the highest mileage first; a null
        /// or empty list switches the view to the no-logs message instead.
        /// </summary>
        private void LoadWorkLogs()
        {
            try
            {
                // Fetch work logs from the database
                workLogs = workLogRepository.GetAllWorkLogs("TaskId", _task.Id);

                // Check if any logs are found
                if (workLogs != null && workLogs.Count > 0)
                {
                    // Sort logs based on Mileage
                    workLogs.Sort((x, y) => x.Mileage.CompareTo(y.Mileage));

                    // Largest mileage first
                    workLogs.Reverse();

                    // Update UI
                    NoWorkLogsMessage.Visibility = Visibility.Collapsed;
                    WorkLogsTableHeader.Visibility = Visibility.Visible;
                    WorkLogsListView.Visibility = Visibility.Visible;

                    // Display logs in the ListView
                    WorkLogsListView.ItemsSource = workLogs;
                }
                else
                {
                    // Show the "No work logs found" message
                    NoWorkLogsMessage.Visibility = Visibility.Visible;
                    WorkLogsTableHeader.Visibility = Visibility.Collapsed;
                    WorkLogsListView.Visibility = Visibility.Collapsed;
                    WorkLogsListView.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                // Displaying error from database
                CustomMessageBox customMessageBox = new CustomMessageBox("Error loading tasks: " + ex.Message);
                customMessageBox.ShowDialog();
            }
        }


        private void EditTaskNameButton_Click(object sender, RoutedEventArgs e)
        {

            EditTaskName editTaskName = new EditTaskName(_task);
            editTaskName.ShowDialog();



            if (editTaskName.DialogResult == true)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Name updated successfully.");
                customMessageBox.ShowDialog();

                // The renamed task from the dialog replaces _task, and resetting the data context
                // makes the bindings read the new object.
                _task = editTaskName.ReturnTask();

                //Reload task compont(textbox lasttaskdone wasn't updateing properly)
                this.DataContext = null;
                this.DataContext = _task;

            }
        }

        private void DeleteTaskButton_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox customMessageBox = new CustomMessageBox("Are you sure you want to delete this task?", true);
            customMessageBox.ShowDialog();

            if (customMessageBox.Result == CustomMessageBox.CustomMessageBoxResult.Confirm)
            {
                bool removed = taskRepository.DeleteTask(_task);

                if (removed)
                {
                    CustomMessageBox customMessageBox1 = new CustomMessageBox("Task was removed from the database.");
                    customMessageBox1.ShowDialog();
                }

                // The window closes after a confirmed delete whether or not the removal succeeded,
                // and DialogResult is not set here.
                this.Close();
            }
        }
    }
}
