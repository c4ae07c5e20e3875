/*
 * Stores and reads vehicles in a SQLite file named CarMate.db beside the application's executable.
 * Each method opens its own connection from the shared connection string and disposes it before
 * returning. Writes use named parameters and report success as whether at least one row changed.
 * Errors are caught inside most methods and turned into false, null or a partial list, usually
 * with a MessageBox. Deleting a car first clears its work logs and tasks through the task and work
 * log repositories, which are created on first use.
 */
using CarMate01.Models;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace CarMate01
{
    public class CarRepository
    {
        /// <summary>
        /// Both child repositories stay null until DeleteCar first needs them, and are then reused
        /// for later deletes on the same instance.
        /// </summary>
        TaskRepository taskRepository;
        WorkLogRepository workLogRepository;

        private readonly string connectionString;

        // Constructor
        public CarRepository()
        {
            // Get the application directory and build the path to the database
            string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");
            // The path follows BaseDirectory, so the database file is looked up next to the
            // running program rather than in the current working directory.
            connectionString = $"Data Source={dbPath};Version=3;";
        }


        /// <summary>
        /// Inserts one fixed row and shows a MessageBox; unlike the other methods it catches
        /// nothing, so a missing table or a failed open throws to the caller.
        /// </summary>
        public void TestInsert()
        {

            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();

                // Simple test insert
                string query = @"INSERT INTO Vehicles (Name, Manufacturer, Model, Year, Mileage) 
                             VALUES ('TestCar', 'TestMake', 'TestModel', 2024, 1000)";

                using (var command = new SQLiteCommand(query, connection))
                {
                    command.ExecuteNonQuery();
                    MessageBox.Show("Test insert successful");
                }
            }
        }

        public bool AddCar(Car car)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = @"INSERT INTO Vehicles (Name, Manufacturer, Model, Year, Mileage)
                                     VALUES (@Name, @Manufacturer, @Model, @Year, @Mileage)";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Name", car.Name);
                        // The Make property is stored in the Manufacturer column, which GetAllCars
                        // and GetCar read back into the constructor's second argument.
                        command.Parameters.AddWithValue("@Manufacturer", car.Make);
                        command.Parameters.AddWithValue("@Model", car.Model);
                        command.Parameters.AddWithValue("@Year", car.Year);
                        command.Parameters.AddWithValue("@Mileage", car.Mileage);

                        int rowsAffected = command.ExecuteNonQuery();

                        // ExecuteNonQuery returns the number of inserted rows, so 1 gives true and
                        // 0 gives false.
                        return rowsAffected > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go to the console rather than a dialog, so the caller sees only false and
                // shows its own message.
                Console.WriteLine("Error adding car: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty list when the table has no rows; on an error it shows the message and
        /// returns whatever cars were read before the failure.
        /// </summary>
        public List<Car> GetAllCars()
        {
            List<Car> cars = new List<Car>();

            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "SELECT Id, Name, Manufacturer, Model, Year, Mileage FROM Vehicles";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Columns are located by name through GetOrdinal, so their position in
                            // the SELECT does not matter to this mapping.
                            Car car = new Car(
                                reader.GetString(reader.GetOrdinal("Name")),
                                reader.GetString(reader.GetOrdinal("Manufacturer")),
                                reader.GetString(reader.GetOrdinal("Model")),
                                reader.GetInt32(reader.GetOrdinal("Year")),
                                reader.GetInt32(reader.GetOrdinal("Mileage"))
                            )
                            {
                                // Id is set through the object initializer after the constructor
                                // runs, since the constructor takes only the five descriptive
                                // values.
                                Id = reader.GetInt32(reader.GetOrdinal("Id"))
                            };

                            cars.Add(car);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading cars: " + ex.Message);
            }

            return cars;
        }


        /// <summary>
        /// The car's work logs, then its tasks, are deleted before the vehicle row itself.
        /// </summary>
        public bool DeleteCar(Car car)
        {
            try
            {
                // Created lazily, so constructing a CarRepository does not also build the other
                // repositories.
                if (workLogRepository == null)
                {
                    workLogRepository = new WorkLogRepository();
                }

                if (taskRepository == null)
                {
                    taskRepository = new TaskRepository();
                }

                // Delete all tasks and logs of the car
                List<Models.Task> tasks = taskRepository.GetAllTasks(car.Id);
                // The column name is passed as text, so this selects the logs whose VehicleId
                // equals the car's Id.
                List<WorkLog> workLogs = workLogRepository.GetAllWorkLogs("VehicleId", car.Id);

                // A failed child delete only shows a message, and the vehicle row delete is still
                // tried afterwards.
                if (workLogs.Count > 0)
                {
                    if (!workLogRepository.DeleteAllWorkLogsCar(car.Id)) MessageBox.Show("Couldn't delete work logs");
                }
                if (tasks.Count > 0)
                {
                    if (!taskRepository.DeleteAllTasks(car.Id)) MessageBox.Show("Couldn't delete tasks");
                }

                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = "DELETE FROM Vehicles WHERE Id = @Id";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Id", car.Id);

                        // Execute the command
                        int rowsAffected = command.ExecuteNonQuery();

                        // False when no vehicle row has this Id, for example when the car was
                        // already deleted.
                        return rowsAffected > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting car: " + ex.Message);

                return false;
            }
        }

        public bool EditMileage(int id, int mileage)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    // The extra condition accepts only a larger reading: with 120000 stored,
                    // 125000 updates the row and returns true, while 119000 or 120000 match no row
                    // and return false.
                    string query = @"UPDATE Vehicles
                                    SET Mileage = @Mileage
                                    WHERE Id = @Id AND @Mileage > Mileage";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    {
                        // Add parameters to prevent SQL injection
                        command.Parameters.AddWithValue("@Mileage", mileage);
                        command.Parameters.AddWithValue("@Id", id);

                        // Execute the command
                        int rowsAffected = command.ExecuteNonQuery();

                        return rowsAffected > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating mileage: " + ex.Message);
                return false;
            }
        }

        public bool EditName(int id, string name)
        {
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    // A name equal to the stored one matches no row, so submitting the same name
                    // again returns false.
                    string query = @"UPDATE Vehicles
                                    SET Name = @Name
                                    WHERE Id = @Id AND @Name != Name";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    {
                        // Add parameters to prevent SQL injection
                        command.Parameters.AddWithValue("@Name", name);
                        command.Parameters.AddWithValue("@Id", id);

                        // Execute the command
                        int rowsAffected = command.ExecuteNonQuery();

                        return rowsAffected > 0;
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
        /// Returns null both when no row has this Id and when the query throws; only the thrown
        /// case shows a MessageBox.
        /// </summary>
        public Car GetCar(int id)
        {
            Car car = null;

            try
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();

                    string query = @"SELECT Id, Name, Manufacturer, Model, Year, Mileage FROM Vehicles WHERE Id = @Id";

                    using (SQLiteCommand command = new SQLiteCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@Id", id);

                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // Reads in a loop, so if several rows matched, the car built from the
                            // last one would be returned.
                            while (reader.Read())
                            {
                                car = new Car(
                                    reader.GetString(reader.GetOrdinal("Name")),
                                    reader.GetString(reader.GetOrdinal("Manufacturer")),
                                    reader.GetString(reader.GetOrdinal("Model")),
                                    reader.GetInt32(reader.GetOrdinal("Year")),
                                    reader.GetInt32(reader.GetOrdinal("Mileage"))
                                )
                                {
                                    // The Id comes from the argument, which matches the row's Id
                                    // because of the WHERE clause.
                                    Id = id
                                };
                            }
                        }

                        return car;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error retrieving car: " + ex.Message);
                return null;
            }
        }
    }
}
