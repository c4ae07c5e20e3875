/*
 * Debug helpers that join the fields of a task, car or work log, or of a list of them, into one
 * string with StringBuilder and show it in a MessageBox. Each helper reads the model properties
 * directly. Fields are separated by one or two spaces, and AppendLine adds the only line breaks.
 */
using CarMate01.Models;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Text;

namespace CarMate01.Classes
{ 
    internal class TestingClass
    {
        public void WriteTaskInMsgBox(Models.Task task)
        {
            StringBuilder sb = new StringBuilder();
            // Layout: Id, VehicleId and Name fill the first line. AppendLine after Name moves
            // Description, Interval and LastDone onto a second line.
            sb.Append(task.Id.ToString() + " ");
            sb.Append(task.VehicleId.ToString() + " ");
            sb.AppendLine(task.Name + "  ");
            // A null Description adds just the two spaces, because string concatenation treats
            // null as empty.
            sb.Append(task.Description + "  ");
            sb.Append(task.Interval.ToString() + " ");
            sb.Append(task.LastDone.ToString() + " ");

            MessageBox.Show(sb.ToString());
        }
        public void WriteTasksInMsgBox(List<Models.Task> tasks)
        {
            StringBuilder sb = new StringBuilder();
            // Nothing adds a line break after LastDone, so each task's second line continues
            // straight into the next task's Id. An empty list shows an empty message box.
            foreach (Models.Task task in tasks)
            {
                sb.Append(task.Id.ToString() + " ");
                sb.Append(task.VehicleId.ToString() + " ");
                sb.AppendLine(task.Name + "  ");
                sb.Append(task.Description + "  ");
                sb.Append(task.Interval.ToString() + " ");
                sb.Append(task.LastDone.ToString() + " ");
            }

            MessageBox.Show(sb.ToString());
        }

        public void WriteCarInMsgBox(Car car)
        {
            StringBuilder sb = new StringBuilder();
            // Name is never null on a constructed Car, because the Car setter rejects empty
            // values, so ToString here cannot fail for that reason.
            sb.Append(car.Name.ToString() + " ");
            sb.AppendLine(car.Make + "  ");
            sb.Append(car.Model + "  ");
            sb.Append(car.Mileage.ToString() + " ");
            sb.Append(car.Year.ToString());

            MessageBox.Show(sb.ToString());
        }
        public void WriteWorkLogInMsgBox( WorkLog workLog)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(workLog.Id.ToString() + " ");
            sb.Append(workLog.VehicleId.ToString() + " ");
            sb.Append(workLog.TaskId.ToString() + " ");
            sb.Append(workLog.TaskName.ToString() + " ");
            sb.Append(workLog.Note + "  ");
            sb.Append(workLog.Mileage.ToString());

            MessageBox.Show(sb.ToString());
        }
        public void WriteWorkLogsInMsgBox (List<WorkLog> workLogs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (WorkLog workLog in workLogs)
            {
                // Here the break follows Id. For two logs where the first has Mileage 5000 and the
                // second has Id 2, the output contains "50002 ", because nothing separates Mileage
                // from the next Id.
                sb.AppendLine(workLog.Id.ToString() + " ");
                sb.Append(workLog.VehicleId.ToString() + " ");
                sb.Append(workLog.TaskId.ToString() + " ");
                sb.Append(workLog.TaskName.ToString() + " ");
                sb.Append(workLog.Note + "  ");
                sb.Append(workLog.Mileage.ToString());
            }
            MessageBox.Show(sb.ToString());
        }
    }
}
