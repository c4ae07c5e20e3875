/*
 * Lets the user rename one task in a modal window. Save checks the text box, renames the passed
 * task object in place and writes the name through TaskRepository.EditName, restoring the old name
 * if that write fails. A successful save sets DialogResult, which closes the dialog, and
 * ReturnTask then hands back the same object the caller supplied. Every failed check or caught
 * exception is reported in a CustomMessageBox and leaves the window open for another try.
 */
using CarMate01.Models;
using System;
using System.Windows;
using System.Windows.Input;

namespace CarMate01
{
    /// <summary>
    /// Interaction logic for EditTaskName.xaml
    /// </summary>
    public partial class EditTaskName : Window
    {
        private Models.Task _task;
        private TaskRepository taskRepository = new TaskRepository();

        public EditTaskName(Models.Task task)
        {
            _task = task;
            this.DataContext = _task;
            InitializeComponent();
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
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            bool saved = Save();
            if (saved)
            {
                // Only true is ever assigned here; on failure DialogResult stays unset and the
                // window stays open, since setting it is what closes a window shown with
                // ShowDialog.
                DialogResult = saved;
            }
        }
        /// <summary>
        /// Returns the caller's own task object, which carries the new name after a successful save
        /// and the old one otherwise.
        /// </summary>
        public Models.Task ReturnTask()
        {
            return _task;
        }
        public bool Save()
        {
            try
            {
                // Blank or whitespace-only input is rejected, but any other text is used untrimmed
                // in the later checks and in the saved name.
                if (string.IsNullOrWhiteSpace(NewNameTextBox.Text))
                {
                    CustomMessageBox emptyName = new CustomMessageBox("Name cannot be empty.");
                    emptyName.ShowDialog();
                    return false;
                }

                string newName = NewNameTextBox.Text;
                // The limit counts untrimmed characters: 15 passes and 16 is rejected.
                if (newName.Length > 15)
                {
                    CustomMessageBox tooLongName = new CustomMessageBox("Task name cannot be longer than 15 characters.");
                    tooLongName.ShowDialog();
                    return false;
                }
                // The comparison is exact and case-sensitive, so changing only the letter case
                // counts as a new name.
                if (_task.Name == newName)
                {
                    CustomMessageBox sameName = new CustomMessageBox("New name can't be the same as current name.");
                    sameName.ShowDialog();
                    return false;
                }
                // The shared task object is renamed before the database write, and gets its old
                // name back if EditName fails.
                string oldName = _task.Name;
                _task.Name = newName;

                if (taskRepository.EditName(_task))
                {
                    return true;
                }

                _task.Name = oldName;
                return false;
            }
            catch (FormatException ex)
            {
                CustomMessageBox format = new CustomMessageBox("Format exception: " + ex.Message);
                format.ShowDialog();
                return false;
            }
            catch (Exception ex)
            {
                CustomMessageBox exception = new CustomMessageBox(ex.Message);
                exception.ShowDialog();
                return false;

            }

        }
        /// <summary>
        /// Closes without setting DialogResult and without touching the task or the database.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
