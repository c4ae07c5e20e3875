/*
 * Creates the SQLite database file beside the executable if it is missing, and makes sure the
 * Vehicles, Tasks and WorkLog tables exist. The constructor builds the connection string and then
 * runs InitializeDatabase, so every new instance touches the disk. InitializeDatabase opens one
 * connection, turns on foreign keys for it and passes each CREATE TABLE statement to
 * ExecuteTableQuery. Errors at either level are written to the console and swallowed, so callers
 * get no sign that setup failed.
 */
using System;
using System.Data.SQLite;
using CarMate01;
using CarMate01.Models;
using CarMate01.Classes;
using CarMate01.Services;
using System.IO;
using System.Windows.Controls;
using System.Windows;

using Task = CarMate01.Models.Task;

namespace CarMate01.Classes
{
    internal class DatabaseQueries
    {
        /// <summary>
        /// Set once in the constructor. The Data Source path must match the path that
        /// InitializeDatabase checks with File.Exists.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// The file sits next to the executable, the same path the repositories build.
        /// </summary>
        public DatabaseQueries()
        {
            string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");
            connectionString = $"Data Source={dbPath};Version=3;";

            Console.WriteLine($"Database Path: {dbPath}");
            // Runs the full file and table setup during construction, so a caller that calls
            // InitializeDatabase again only repeats the same idempotent checks.
            InitializeDatabase();
        }


        // Initialize database and tables
        public void InitializeDatabase()
        {
            // Any exception raised here, including a failure to open the connection, is only
            // logged. The method still returns normally.
            try
            {
                // Recomputed rather than read from connectionString. Both must name the same file,
                // or the existence check looks at a different database than the one opened below.
                string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CarMate.db");

                if (!File.Exists(dbPath))
                {
                    // Writes an empty database file. The tables are added below whether the file
                    // was new or already there.
                    SQLiteConnection.CreateFile(dbPath);
                    Console.WriteLine("Database created successfully.");
                }
                else
                {
                    Console.WriteLine("Database file already exists.");
                }

                using (var conn = new SQLiteConnection(connectionString))
                {
                    conn.Open();
                    Console.WriteLine("Connected to the database.");

                    // The SQLite build the program ships with checks foreign keys on every
                    // connection, so rows must be deleted children first.
                    using (var pragmaCmd = new SQLiteCommand("PRAGMA foreign_keys = ON;", conn))
                    {
                        pragmaCmd.ExecuteNonQuery();
                        Console.WriteLine("Foreign key constraints enabled.");
                    }

                    // Because of IF NOT EXISTS, an existing table is left untouched. Changing a
                    // column list here does not alter a database that was already created.
                    ExecuteTableQuery(conn, "Vehicles", @"
                        CREATE TABLE IF NOT EXISTS Vehicles (
                            Id INTEGER PRIMARY KEY AUTOINCREMENT,
                            Name TEXT NOT NULL,
                            Manufacturer TEXT NOT NULL,
                            Model TEXT NOT NULL,
                            Year INTEGER NOT NULL,
                            Mileage INTEGER NOT NULL
                        );");

                    // Each task belongs to a vehicle through VehicleId. Interval and LastDone are
                    // mileage figures stored as INTEGER.
                    ExecuteTableQuery(conn, "Tasks", @"
                        CREATE TABLE IF NOT EXISTS Tasks (
                            Id INTEGER PRIMARY KEY AUTOINCREMENT,
                            VehicleId INTEGER NOT NULL,
                            Name TEXT NOT NULL,
                            Description TEXT NULL,
                            Interval INTEGER NOT NULL,
                            LastDone INTEGER NULL,
                            FOREIGN KEY (VehicleId) REFERENCES Vehicles(Id)
                        );");

                    // TaskName is stored beside TaskId, so a log row carries the task's name as
                    // well as its key.
                    ExecuteTableQuery(conn, "WorkLog", @"
                        CREATE TABLE IF NOT EXISTS WorkLog (
                            Id INTEGER PRIMARY KEY AUTOINCREMENT,
                            VehicleId INTEGER NOT NULL,
                            TaskId INTEGER NOT NULL,
                            TaskName TEXT NOT NULL,
                            Note TEXT NULL,
                            Mileage INTEGER NOT NULL,
                            FOREIGN KEY (VehicleId) REFERENCES Vehicles(Id),
                            FOREIGN KEY (TaskId) REFERENCES Tasks(Id)
                        );");

                    Console.WriteLine("Tables initialized.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error during database initialization: {ex.Message}");
            }
        }

        /// <summary>
        /// Each statement has its own try block. If one table fails, the error is logged and the
        /// caller moves on to the next table, and the exception never reaches InitializeDatabase's
        /// catch.
        /// </summary>
        private void ExecuteTableQuery(SQLiteConnection conn, string tableName, string query)
        {
            try
            {
                using (var cmd = new SQLiteCommand(query, conn))
                {
                    cmd.ExecuteNonQuery();
                    // The same message is printed whether the table was created or already
                    // present, because CREATE TABLE IF NOT EXISTS gives no signal either way.
                    Console.WriteLine($"Table '{tableName}' created or already exists.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error creating table '{tableName}': {ex.Message}");
            }
        }
    }
}
