/*
 * Gives each test a new CarMate.db and helpers that add cars, tasks and work logs through the
 * repositories and hand back the stored objects with their Ids. Tests run one at a time because
 * all of them share the one file path.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows;
using CarMate01.Classes;
using CarMate01.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CarMate01.Tests
{
    /// <summary>
    /// Every test starts from a fresh CarMate.db beside the test assembly, made as the program
    /// makes it at start.
    /// </summary>
    public abstract class DataLayerTest
    {
        protected static readonly string DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");

        protected DataLayerTest()
        {
            // xUnit builds a new instance for each test, so this runs before every test.
            // File.Delete does nothing when the file is absent, and clearing the recorded messages
            // keeps one test's messages out of the next test's asserts.
            File.Delete(DbPath);
            MessageBox.Shown.Clear();
            new DatabaseQueries();
        }

        protected static Car AddCar(string name, int mileage)
        {
            Assert.True(new CarRepository().AddCar(new Car(name, "Make", "Model", 2010, mileage)));
            // The car is found again by name to get its database Id, so names must be unique
            // within a test; Find gives null if none matches.
            return new CarRepository().GetAllCars().Find(c => c.Name == name);
        }

        protected static Models.Task AddTask(Car car, string name, int interval, int lastDone)
        {
            var tasks = new TaskRepository();
            Assert.True(tasks.AddTask(new Models.Task(car.Id, name, "desc", interval, lastDone)));
            // Looked up by name within the car's own tasks, so two cars may each have a task with
            // the same name.
            return tasks.GetAllTasks(car.Id).Find(t => t.Name == name);
        }

        /// <summary>Logs work as LogWorkWindow.LogWork does: the log row first, then LastDone.</summary>
        protected static void LogWork(Car car, Models.Task task, int mileage)
        {
            Assert.True(new WorkLogRepository().AddWorkLog(new WorkLog(car.Id, task.Id, task.Name, "note", mileage)));
            // The passed task object is updated too, so repeated calls compare with the latest
            // figure: from LastDone 0, logging 40000 then 49000 leaves 49000.
            if (mileage > task.LastDone) task.LastDone = mileage;
            Assert.True(new TaskRepository().UpdateLastDone(task));
        }

        protected static List<string> Tables()
        {
            var names = new List<string>();
            using (var connection = new SQLiteConnection($"Data Source={DbPath};Version=3;"))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = @Type", connection))
                {
                    // Only rows of type table are listed, so indexes and views in sqlite_master
                    // are left out.
                    command.Parameters.AddWithValue("@Type", "table");
                    using (var reader = command.ExecuteReader())
                        while (reader.Read()) names.Add(reader.GetString(0));
                }
            }
            return names;
        }
    }
}
