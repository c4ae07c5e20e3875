/*
 * Reads, inserts and deletes rows of the WorkLog table in the same CarMate.db file that
 * TaskRepository uses. Reads are filtered on one whitelisted column, which TaskRepository uses to
 * fetch a task's logs by TaskId. Deleting a single log calls back into TaskRepository so that the
 * parent task's LastDone is recalculated from the remaining logs. The bulk deletes for a task or a
 * car leave LastDone alone. Each method uses its own connection and turns any exception into a
 * MessageBox plus a false or empty result.
 */
using CarMate01.Models;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows;

namespace CarMate01
{
    public class WorkLogRepository
    {
        /// <summary>
        /// A column name cannot be bound as a parameter, so GetAllWorkLogs puts the filter column
        /// into the SQL text and accepts only names in this set. The comparer ignores case, so
        /// "taskid" matches; the caller's spelling is what goes into the query, and SQLite column
        /// names are case-insensitive.
        /// </summary>
        private static readonly HashSet<string> allowedFilterColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Id", "VehicleId", "TaskId", "TaskName", "Note", "Mileage"
        };

        private readonly string connectionString;
        /// <summary>
        /// Created on first use in DeleteWorkLog rather than in the constructor, because
        /// TaskRepository creates a WorkLogRepository the same way, and eager construction on both
        /// sides would recurse.
        /// </summary>
        private TaskRepository taskRepository;

        public WorkLogRepository()
        {
            string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");
            connectionString = "Data Source=" + dbPath + ";Version=3;";
        }

        public bool AddWorkLog(WorkLog workLog)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    var query = @"INSERT INTO WorkLog (VehicleId, TaskId, TaskName, Note, Mileage)
                                     VALUES (@VehicleId, @TaskId, @TaskName, @Note, @Mileage)";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@VehicleId", workLog.VehicleId);
                        command.Parameters.AddWithValue("@TaskId", workLog.TaskId);
                        command.Parameters.AddWithValue("@TaskName", workLog.TaskName);
                        command.Parameters.AddWithValue("@Note", workLog.Note);
                        command.Parameters.AddWithValue("@Mileage", workLog.Mileage);

                        var result = command.ExecuteNonQuery();
                        // The new row's Id is generated by the database and is not copied back to
                        // workLog.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error logging work: " + ex.Message);
                return false;
            }
        }

        public List<WorkLog> GetAllWorkLogs(string filterColumn, int filterValue)
        {
            var workLogs = new List<WorkLog>();

            try
            {
                // A null or unlisted column gives an empty list after a message, the same result
                // as a valid filter that matches nothing.
                if (filterColumn == null || !allowedFilterColumns.Contains(filterColumn))
                {
                    MessageBox.Show("Error loading work logs: invalid filter column.");
                    return workLogs;
                }

                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = $"SELECT Id, VehicleId, TaskId, TaskName, Note, Mileage FROM WorkLog WHERE {filterColumn} = @FilterValue";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@FilterValue", filterValue);

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var workLog = new WorkLog(
                                        reader.GetInt32(reader.GetOrdinal("VehicleId")),
                                        reader.GetInt32(reader.GetOrdinal("TaskId")),
                                        reader.GetString(reader.GetOrdinal("TaskName")),
                                        reader.GetString(reader.GetOrdinal("Note")),
                                        reader.GetInt32(reader.GetOrdinal("Mileage"))
                                    )
                                {
                                    Id = reader.GetInt32(reader.GetOrdinal("Id"))
                                };
                                workLogs.Add(workLog);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in TaskRepository, logs read before an error are still returned.
                MessageBox.Show("Error loading work logs: " + ex.Message);
            }

            return workLogs;
        }
        public bool DeleteWorkLog(WorkLog workLog)
        {
            try
            {
                if (taskRepository == null)
                {
                    taskRepository = new TaskRepository();
                }

                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM WorkLog WHERE Id = @Id";
                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Id", workLog.Id);
                        int result = command.ExecuteNonQuery();
                        // The parent task's LastDone is recomputed only after a row was actually
                        // deleted. The method then returns the result of that update, not of the
                        // delete, so a deleted log can still give false.
                        if (result > 0)
                        {
                            try
                            {
                                // GetTask returns null if the task no longer exists; FindLastDone
                                // then fails inside its own try block and returns false with a
                                // message.
                                Models.Task task = taskRepository.GetTask(workLog.TaskId);
                                return taskRepository.FindLastDone(task);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error updating last done value: " + ex.Message);
                                return false;
                            }
                        }

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting logged work: " + ex.Message);
                return false;
            }

        }
        public bool DeleteAllWorkLogsTask(int TaskId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM WorkLog WHERE TaskId = @TaskId";
                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@TaskId", TaskId);
                        int result = command.ExecuteNonQuery();
                        // A task with no logs affects zero rows and gives false, which is why
                        // TaskRepository.DeleteTask checks the count before calling this.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting tak's work logs from the database: " + ex.Message);
                return false;
            }
        }
        public bool DeleteAllWorkLogsCar(int CarId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM WorkLog WHERE VehicleId = @CarId";
                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@CarId", CarId);
                        int result = command.ExecuteNonQuery();
                        // Likewise false for a car with no logs; tasks' LastDone values are not
                        // adjusted here.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting car's work logs from the database: " + ex.Message);
                return false;
            }
        }

        public bool WorkLogsExist(int CarId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT COUNT(1) FROM WorkLog WHERE VehicleId = @VehicleId";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@VehicleId", CarId);
                        // COUNT yields one scalar, which SQLite reports as a 64-bit integer, so
                        // Convert.ToInt32 turns it into an int.
                        var count = Convert.ToInt32(command.ExecuteScalar());
                        return count > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error checking work logs: " + ex.Message);
                return false;
            }
        }

    }
}
