/*
 * Shows one car with its maintenance tasks and work logs, and opens modal dialogs that edit, log
 * against or delete that car. The constructor binds the car as DataContext and then fills both
 * lists through LoadTasks and LoadWorkLogs, which query the repositories by the car's Id each time
 * they run. Every dialog receives the same Car instance held in _car. When a dialog reports
 * success through DialogResult true or a Confirm result, the handler rebinds DataContext, reloads
 * the lists, or both. The tasks and workLogs fields keep the lists that were last loaded.
 */
using CarMate01.Classes;
using CarMate01.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for CarDetails.xaml
    /// </summary>
    public partial class CarDetails : Window
    {
        /// <summary>
        /// InitializeComponent has to run before LoadTasks and LoadWorkLogs, because both of them
        /// set named controls such as TaskListView, and those controls exist only after it.
        /// </summary>
        public CarDetails(Car car)
        {
            InitializeComponent();
            _car = car;
            _car.Id = car.Id;
            DataContext = _car;
            LoadTasks();
            LoadWorkLogs();
        }

        // Fields
        private CarRepository carRepository = new CarRepository();
        private TaskRepository taskRepository = new TaskRepository();
        private WorkLogRepository workLogRepository = new WorkLogRepository();
        private Car _car;
        /// <summary>
        /// This stays null until LoadTasks has assigned it. LogWorkButton_Click reads its Count to
        /// decide whether a work log can be added at all.
        /// </summary>
        List<Models.Task> tasks;
        List<WorkLog> workLogs;
        TestingClass testingClass = new TestingClass();
        // Click events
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
        /// OriginalSource is the innermost element that was hit, such as a text element inside a
        /// row template. The loop climbs the visual tree until it reaches the enclosing
        /// ListViewItem, whose DataContext is the Task supplied through TaskListView.ItemsSource.
        /// </summary>
        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject originalSource = e.OriginalSource as DependencyObject;

            while (originalSource != null && !(originalSource is ListViewItem))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource);
            }

            if (originalSource is ListViewItem listViewItem)
            {
                if (listViewItem.DataContext is Models.Task selectedTask)
                {
                    EditTaskWindow editTaskWindow = new EditTaskWindow(selectedTask, _car);
                    editTaskWindow.ShowDialog();
                }
                else
                {
                    MessageBox.Show("DataContext is null");
                }
            }
            else
            {
                MessageBox.Show("Could not find ListViewItem");
            }
            // Both lists reload after every click, whatever the outcome, because the result of
            // EditTaskWindow is not checked.
            LoadWorkLogs();
            LoadTasks();
        }
        /// <summary>
        /// Nothing is deleted unless the confirmation dialog returns Confirm. In both outcome
        /// branches this window is closed before the result message appears.
        /// </summary>
        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox cMessageBox = new CustomMessageBox("Are you sure you want to delete this car?", true);
            cMessageBox.ShowDialog();
            if (cMessageBox.Result == CustomMessageBox.CustomMessageBoxResult.Confirm)
            {
                bool result = carRepository.DeleteCar(_car);
                this.Close();
                if (result) {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Car was removed from the garage.", false);
                    customMessageBox.ShowDialog();
                    this.Close();
                }
                else
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("Failed to remove the car. Please try again.", false);
                    customMessageBox.ShowDialog();
                }
            }            
        }
        /// <summary>
        /// EditMileageWindow.Save writes the new mileage into the same Car object. Setting
        /// DataContext to null and then back forces the bindings to read the values again, because
        /// assigning an identical reference does not count as a change. Tasks are reloaded so that
        /// each task is given the updated _car in LoadTasks.
        /// </summary>
        private void ButtonEditMileage_Click(object sender, RoutedEventArgs e)
        {
            EditMileageWindow editMileageWindow = new EditMileageWindow(_car);
            editMileageWindow.ShowDialog();
            if (editMileageWindow.DialogResult == true)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Mileage updated successfully.", false);
                customMessageBox.ShowDialog();               
                _car = editMileageWindow.ReturnCar();
                // Update CarDetails window
                DataContext = null;
                DataContext = _car;
                LoadTasks();
            }
        }
        /// <summary>
        /// Only the name changes, so the bindings are refreshed the same way as for mileage, but
        /// neither list is reloaded.
        /// </summary>
        private void ButtonEditName_Click(object sender, RoutedEventArgs e)
        {
            EditNameWindow editNameWindow = new EditNameWindow(_car);
            editNameWindow.ShowDialog();
            if (editNameWindow.DialogResult == true)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Name updated successfully.", false);
                customMessageBox.ShowDialog();
                _car = editNameWindow.ReturnCar();
                // Update CarDetails window
                DataContext = null;
                DataContext = _car;
            }
        }
        private void AddTask_Click(object sender, RoutedEventArgs e)
        {
            NewTask newTask = new NewTask(_car);
            newTask.ShowDialog();
            if (newTask.DialogResult == true)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Task added successfully.", false);
                customMessageBox.ShowDialog();
                LoadTasks();
            }                
        }
        /// <summary>
        /// This checks the tasks that were loaded last. LogWorkWindow(Car) asks the user to pick a
        /// task from a combo box, so with zero tasks a message is shown and no dialog opens.
        /// </summary>
        private void LogWorkButton_Click(object sender, RoutedEventArgs e) 
        {
            if(tasks.Count != 0) 
            { 
                LogWorkWindow logWorkWindow = new LogWorkWindow(_car);
                logWorkWindow.ShowDialog();
                if (logWorkWindow.DialogResult == true)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("New log added successfully.", false);
                    customMessageBox.ShowDialog();
                    LoadTasks();
                    LoadWorkLogs();
                }
            }
            else
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("No tasks in the database. Please create a task first.", false);
                customMessageBox.ShowDialog();
            }         
        }
        /// <summary>
        /// The button sits inside a task row, so its DataContext is that row's Task. Passing the
        /// task makes LogWorkWindow show the task's name and hide the combo box. When the log is
        /// saved, LogWork can also raise the task's LastDone, which is why the tasks are reloaded
        /// together with the logs.
        /// </summary>
        private void TaskLogWork_Click(object sender, RoutedEventArgs e)
        {
            // Retrieve the button that raised the event
            if (sender is Button button)
            {
                // Retrieve the Task object from the button's DataContext
                Models.Task task = button.DataContext as Models.Task;
                LogWorkWindow logWorkWindow = new LogWorkWindow(task, _car);
                logWorkWindow.ShowDialog();
                if (logWorkWindow.DialogResult == true)
                {
                    CustomMessageBox customMessageBox = new CustomMessageBox("New log added successfully.", false);
                    customMessageBox.ShowDialog();
                    LoadTasks();
                    LoadWorkLogs();
                }
            }
            // This reload runs whether or not the dialog saved anything.
            LoadTasks();
            LoadWorkLogs();

        }
        /// <summary>
        /// The WorkLog to delete is taken from the DataContext of the row button that was clicked.
        /// Cancelling only shows a message. Both lists are reloaded afterwards in every case.
        /// </summary>
        private void LogWorkDelete_Click(object sender, RoutedEventArgs e)
        {
            CustomMessageBox cMessageBox = new CustomMessageBox("Are you sure you want to delete this work log?", true);
            cMessageBox.ShowDialog();
            if (cMessageBox.Result == CustomMessageBox.CustomMessageBoxResult.Confirm)
            {
                Button clickedButton = sender as Button;
                if (clickedButton != null)
                {
                    // Get the associated work log
                    WorkLog workLog = clickedButton.DataContext as WorkLog;
                    // Call the DeleteWorkLog method
                    bool success = workLogRepository.DeleteWorkLog(workLog);
                    if (success) { CustomMessageBox customMessageBox = new CustomMessageBox("Work log was removed from the database.", false); customMessageBox.ShowDialog(); }
                    else { CustomMessageBox customMessageBoxD = new CustomMessageBox("Failed to remove the work log. Please try again.", false); customMessageBoxD.ShowDialog(); }
                }
            }
            else { CustomMessageBox customMessageBox = new CustomMessageBox("Deletion cancelled.", false); customMessageBox.ShowDialog(); };
            LoadTasks();
            LoadWorkLogs();
        }

        // Helper methods
        private void LoadTasks()
        {
            // Load tasks for the specified car ID
            try
            {

                // The query is run again for _car.Id every time, so the list always reflects the
                // current database contents rather than an in-memory copy.
                tasks = taskRepository.GetAllTasks(_car.Id);
                if (tasks != null && tasks.Count > 0)
                {
                    foreach (var task in tasks)
                    {
                        // Each loaded task is linked in memory to this window's Car instance.
                        task.Car = _car;
                    }
                    // Tasks are sorted by ascending DueMileage. For example, due values of 60000,
                    // 45000 and 90000 are shown as 45000, 60000, 90000. List.Sort is not stable,
                    // so tasks with equal DueMileage can come out in any order.
                    tasks.Sort((x, y) => x.DueMileage.CompareTo(y.DueMileage));
                    // The header and the list are shown or hidden together, and the "no tasks"
                    // message always takes the opposite state.
                    TaskTableHeader.Visibility = Visibility.Visible;
                    NoTasksMessage.Visibility = Visibility.Collapsed;                  
                    TaskListView.Visibility = Visibility.Visible;
                    TaskListView.ItemsSource = tasks;
                }
                else
                {
                    TaskTableHeader.Visibility = Visibility.Collapsed;
                    NoTasksMessage.Visibility = Visibility.Visible;                   
                    TaskListView.Visibility = Visibility.Collapsed;
                    TaskListView.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                
                // If any exception is thrown while loading, the message is shown and the controls
                // keep whatever state they had before the call.
                CustomMessageBox customMessageBox = new CustomMessageBox("Error loading tasks: " + ex.Message, false);
                customMessageBox.ShowDialog();
            }

        }
        private void LoadWorkLogs()
        {
            // Load work logs for the specified car ID
            try
            {
                // Work logs are filtered on the VehicleId column, using the car's Id as the value.
                workLogs = workLogRepository.GetAllWorkLogs("VehicleId", _car.Id);
                if (workLogs != null && workLogs.Count > 0)
                {
                    // Sorting in ascending order and then reversing gives highest mileage first.
                    // For example, 30000, 52000, 41000 becomes 52000, 41000, 30000.
                    workLogs.Sort((x, y) => x.Mileage.CompareTo(y.Mileage));
                    workLogs.Reverse();
                    NoRecentlyDoneMessage.Visibility = Visibility.Collapsed;
                    RecentlyDoneTableHeader.Visibility = Visibility.Visible;
                    RecentlyDoneListView.Visibility = Visibility.Visible;
                    RecentlyDoneListView.ItemsSource = workLogs;
                }
                else
                {
                    NoRecentlyDoneMessage.Visibility = Visibility.Visible;
                    RecentlyDoneTableHeader.Visibility = Visibility.Collapsed;
                    RecentlyDoneListView.Visibility = Visibility.Collapsed;
                    RecentlyDoneListView.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Error loading tasks: " + ex.Message, false);
                customMessageBox.ShowDialog();
            }

        }
    }
}
