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

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for LogWorkWindow.xaml
    /// </summary>
    
    // Window opening when a log added for a specific task
    public partial class LogWorkWindow : Window
    {
        /// <summary>
        /// This constructor fixes the task, so the name is shown as text and the task combo box is
        /// hidden.
        /// </summary>
        public LogWorkWindow(Models.Task task, Car car)
        {
            InitializeComponent();
            selectedTask = task;
            _car= car;
            TaskNameTextBlock.Visibility = Visibility.Visible;
            TaskComboBox.Visibility = Visibility.Collapsed;
            TaskNameTextBlock.Text = selectedTask.Name;
        }

        // Window opening when the task is chosen from a list
        public LogWorkWindow(Car car)
        {
            // No task is given here, so the combo box is filled with this car's tasks for the user
            // to pick from.
            InitializeComponent();
            _car= car;
            TaskNameTextBlock.Visibility = Visibility.Collapsed;
            TaskComboBox.Visibility = Visibility.Visible;
            LoadTasks();
        }

        // Fields
        private Car _car;
        Models.Task selectedTask;
        WorkLog workLog;
        TestingClass testingClass = new TestingClass();
        TaskRepository taskRepository = new TaskRepository();
        WorkLogRepository workLogRepository = new WorkLogRepository();

        // Click events
        private void MinimizeWindow_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        private void CloseWindow_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false also closes the window, so the Close call after it
            // does no further work.
            DialogResult = false;
            this.Close();
        }
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            bool saved = Save();
            if (saved)
            {
                DialogResult = saved;
                this.Close();
            }
        }

        // Save data from the window to the database
        public bool Save()
        {
            try
            {
                // If no task was passed to the constructor, it is taken from the ComboBox
                if (TaskComboBox.Visibility == Visibility.Visible)
                {
                    // Mileage is checked for blank only on the combo box path; with a fixed task,
                    // a blank box fails in int.Parse inside LogWork.
                    if(string.IsNullOrWhiteSpace(MileageTextBox.Text) || TaskComboBox.SelectedItem == null)
                    {
                        CustomMessageBox customMessageBox = new CustomMessageBox("Please fill in all the required fields.", false);
                        customMessageBox.ShowDialog();
                        return false;
                    }   
                    // Read again on every save, so after a failed save the task now chosen is used.
                    selectedTask = TaskComboBox.SelectedItem as Models.Task;
                }
                // Call the log work function
                bool added = LogWork();
                // If the operation was successful, return true.
                if(added) return true;
                else return false;
            }
            catch (FormatException ex)
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("Format exception: " + ex.Message, false);
                customMessageBox.ShowDialog();
                return false;
            }
        }

        //Work logging method
        public bool LogWork()
        {
            try
            {
                // selectedTask is set by the constructor or by Save, so this branch is the usual
                // one.
                if (selectedTask != null)
                {
                    string notes = NotesTextBox.Text;
                    // A parse failure is caught by the general handler here and shown as its own
                    // message, so Save's FormatException handler does not see it.
                    int mileage = int.Parse(MileageTextBox.Text);               
                    // Check if input value is within a reasonable range.
                    if (mileage < 1 || mileage > 1000000)
                    {
                        CustomMessageBox customMessageBox = new CustomMessageBox("Mileage input value out of range, please try again.", false);
                        customMessageBox.ShowDialog();
                        return false;
                    }
                    
                    // Check if mileage doesn't exceed car's mileage
                    if(mileage > _car.Mileage)
                    {
                        CustomMessageBox customMessageBox = new CustomMessageBox("Mileage value cannot be higher than the car's mileage (" + _car.Mileage.ToString() + ")", false);
                        customMessageBox.ShowDialog();
                        return false;
                    }
                    // Create the WorkLog object
                    workLog = new WorkLog(_car.Id,selectedTask.Id, selectedTask.Name, notes, mileage);
                    // Store the WorkLog object in the database; LastDone changes only once it is saved.
                    if (!workLogRepository.AddWorkLog(workLog)) return false;
                    // Update the task's last done mileage if the new log is more recent
                    if (workLog.Mileage > selectedTask.LastDone) selectedTask.LastDone = workLog.Mileage;
                    taskRepository.UpdateLastDone(selectedTask);
                    return true;
                }
                else return false;
                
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

        /// <summary>
        /// Fills the combo box with the car's tasks; when there are none, the user is told and the
        /// box stays empty.
        /// </summary>
        public void LoadTasks()
        {
            // Get the tasks from the database
            List<Models.Task> taskList = taskRepository.GetAllTasks(_car.Id);
            if (taskList != null && taskList.Any())
            {
                // Assign the tasks to the ComboBox
                TaskComboBox.Items.Clear();
                TaskComboBox.ItemsSource = taskList;
            }
            else
            {
                CustomMessageBox customMessageBox = new CustomMessageBox("No tasks found in the database!", false);
                customMessageBox.ShowDialog();
            }
        }

    }
}
