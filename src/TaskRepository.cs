/*
 * Reads and writes rows of the Tasks table in the SQLite file CarMate.db in the application's
 * folder, and through WorkLogRepository keeps the WorkLog table in step with it. Deleting a task
 * first removes its work logs, and FindLastDone recalculates a task's LastDone from the highest
 * logged mileage. Each method opens and disposes its own connection, so an instance holds no open
 * database state between calls. Exceptions do not reach callers: each method catches them, shows a
 * MessageBox and returns false, null, an empty string or the list built so far. Write methods
 * report success as at least one affected row.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using CarMate01.Models;

namespace CarMate01
{
    public class TaskRepository
    {
        private readonly string connectionString;
        /// <summary>
        /// Created on first use instead of in the constructor, because WorkLogRepository creates a
        /// TaskRepository the same way, and eager construction on both sides would recurse without
        /// end.
        /// </summary>
        private WorkLogRepository workLogRepository;

        public TaskRepository()
        {
            // The base directory is the application's folder, so the database location does not
            // depend on the current working directory.
            string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");
            connectionString = "Data Source=" + dbPath + ";Version=3;";
        }

        // Add a new task to the database
        public bool AddTask(Models.Task task)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = @"INSERT INTO Tasks (VehicleId, Name, Description, Interval, LastDone)
                                     VALUES (@VehicleId, @Name, @Description, @Interval, @LastDone)";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@VehicleId", task.VehicleId);
                        command.Parameters.AddWithValue("@Name", task.Name);
                        command.Parameters.AddWithValue("@Description", task.Description);
                        command.Parameters.AddWithValue("@Interval", task.Interval);
                        command.Parameters.AddWithValue("@LastDone", task.LastDone);

                        int result = command.ExecuteNonQuery();
                        // The new row's Id is generated by the database and is not read back, so
                        // the passed task keeps whatever Id it had.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error adding task: " + ex.Message);
                return false;
            }
        }
        public List<Models.Task> GetAllTasks(int CarId)
        {
            List<Models.Task> tasks = new List<Models.Task>();

            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT Id, VehicleId, Name, Description, Interval, LastDone FROM Tasks WHERE VehicleId = @CarId";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@CarId", CarId);

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The vehicle id is taken from the argument rather than the
                                // VehicleId column; the WHERE clause makes the two equal.
                                Models.Task task = new Models.Task(
                                    CarId,
                                    reader.GetString(reader.GetOrdinal("Name")),
                                    reader.GetString(reader.GetOrdinal("Description")),
                                    reader.GetInt32(reader.GetOrdinal("Interval")),
                                    reader.GetInt32(reader.GetOrdinal("LastDone"))
                                )
                                {
                                    Id = reader.GetInt32(reader.GetOrdinal("Id"))
                                };

                                tasks.Add(task);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On error the list still holds every task read before the failure, so a partial
                // result is returned like a normal one.
                MessageBox.Show("Error loading tasks: " + ex.Message);
            }

            return tasks;
        }
        
        public bool DeleteTask(Models.Task task)
        {
            if (workLogRepository == null)
            {
                workLogRepository = new WorkLogRepository();
            }

            try
            {
                // The logs are removed before the task row. The count check skips the call when
                // there are none, because DeleteAllWorkLogsTask reports zero deleted rows as
                // false. If the log delete fails, only a message is shown and the task row is
                // still deleted.
                if (workLogRepository.GetAllWorkLogs("TaskId", task.Id).Count > 0)
                {
                    if (!workLogRepository.DeleteAllWorkLogsTask(task.Id))
                        MessageBox.Show("Couldn't delete work logs");
                }

                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM Tasks WHERE Id = @Id";
                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Id", task.Id);
                        int result = command.ExecuteNonQuery();
                        // False when no row has this Id.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting task: " + ex.Message);
                return false;
            }
        }
        public bool DeleteAllTasks(int CarId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM Tasks WHERE VehicleId = @CarId";
                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@CarId", CarId);
                        int result = command.ExecuteNonQuery();
                        // A car with no tasks affects zero rows and so returns false, even though
                        // nothing went wrong.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting car's tasks from the database: " + ex.Message);
                return false;
            }
        }
        // For editing description
        public bool EditDescription(Models.Task task)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = @"UPDATE Tasks
                                    SET Description = @Description
                                    WHERE Id = @Id";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Description", task.Description);
                        command.Parameters.AddWithValue("@Id", task.Id);
                        int result = command.ExecuteNonQuery();

                        // The update has no change check, so saving an unchanged description still
                        // returns true as long as the row exists.
                        return result > 0;
                    }
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing description: " + ex.Message);
                return false;
            }
        }
        // For editing name
        public bool EditName(Models.Task task)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    // The extra condition makes an unchanged name affect no row, so false means
                    // either a missing Id or an identical name; EditTaskName.Save rejects an
                    // identical name before calling here.
                    string query = @"UPDATE Tasks
                                    SET Name = @Name
                                    WHERE Id = @Id AND @Name != Name";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Name", task.Name);
                        command.Parameters.AddWithValue("@Id", task.Id);
                        int result = command.ExecuteNonQuery();
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing name: " + ex.Message);
                return false;
            }

        }
        // For editing interval
        public bool EditInterval(Models.Task task)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    // As in EditName, an unchanged interval affects no row and returns false.
                    string query = @"UPDATE Tasks
                                    SET Interval = @Interval
                                    WHERE Id = @Id AND @Interval != Interval";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Interval", task.Interval);
                        command.Parameters.AddWithValue("@Id", task.Id);
                        int result = command.ExecuteNonQuery();
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing interval: " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Returns only the name from the first row the reader yields for the vehicle. String.Empty
        /// means either that the vehicle has no tasks or that an error occurred, and the caller
        /// cannot tell the two apart.
        /// </summary>
        public string GetTaskName(int CarId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT Name FROM Tasks WHERE VehicleId = @CarId";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@CarId", CarId);

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Returning inside the loop stops after one row; the using blocks
                                // still dispose the reader, command and connection.
                                return reader.GetString(reader.GetOrdinal("Name"));
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading tasks: " + ex.Message);
            }

            return String.Empty;
        }
        // For updating LastDone
        public bool UpdateLastDone(Models.Task task)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = @"UPDATE Tasks
                                    SET LastDone = @LastDone
                                    WHERE Id = @Id";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@LastDone", task.LastDone);
                        command.Parameters.AddWithValue("@Id", task.Id);
                        int result = command.ExecuteNonQuery();

                        // The value written is task.LastDone as it stands at call time; false when
                        // no row has the task's Id.
                        return result > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error editing name: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Recomputes LastDone from the task's work logs: logs with mileages 12000 and 15500 give
        /// 15500, and no logs give 0. The value is set on the passed object before UpdateLastDone
        /// writes it, so the object keeps the new value even if the write fails.
        /// </summary>
        public bool FindLastDone(Models.Task task)
        {
            try
            {
                if (workLogRepository == null)
                {
                    workLogRepository = new WorkLogRepository();
                }

                List<Models.WorkLog> taskWorkLogs = workLogRepository.GetAllWorkLogs("TaskId", task.Id);

                task.LastDone = 0;
                if (taskWorkLogs.Count > 0) // if there are work logs related to the task
                    task.LastDone = taskWorkLogs.Max(x => x.Mileage); // set LastDone to highest value

                MessageBox.Show($"LastDone {task.LastDone}");
                return UpdateLastDone(task);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error finding last done: " + ex.Message);
                return false;
            }
        }

        public Models.Task GetTask(int id)
        {
            Models.Task task = null;
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT Id, VehicleId, Name, Description, Interval, LastDone FROM Tasks WHERE Id = @Id";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Id", id);

                        using (var reader = command.ExecuteReader())
                        {
                            // The loop keeps the last row read; when no row matches, task stays
                            // null, which is also what the error path returns.
                            while (reader.Read())
                            {
                                task = new Models.Task(
                                    reader.GetInt32(reader.GetOrdinal("VehicleId")),
                                    reader.GetString(reader.GetOrdinal("Name")),
                                    reader.GetString(reader.GetOrdinal("Description")),
                                    reader.GetInt32(reader.GetOrdinal("Interval")),
                                    reader.GetInt32(reader.GetOrdinal("LastDone"))
                                )
                                {
                                    Id = id
                                };
                            }
                        }
                        return task;
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error retrieving task: " + ex.Message);
                return null;
            }
        }
        public bool TasksExist(int CarId)
        {
            try
            {
                using (var connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT COUNT(1) FROM Tasks WHERE VehicleId = @VehicleId";

                    using (var command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@VehicleId", CarId);
                        // ExecuteScalar returns the single COUNT value, which SQLite reports as a
                        // 64-bit integer, so it is converted to int here.
                        var count = Convert.ToInt32(command.ExecuteScalar());
                        MessageBox.Show($"count: {count}");
                        return count > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error checking tasks: " + ex.Message);
                return false;
            }
        }
    }

}
