/*
 * A record of one performed task: which vehicle, which task by id and by name, an optional note,
 * and the mileage at which it was done. Every setter except Note throws ArgumentException on an
 * invalid value, and the constructor routes through those setters.
 */
using System;

namespace CarMate01.Models
{
    public class WorkLog
    {
        private int id;
        private int vehicleId;
        private int taskId;
        private string taskName;
        private string note;
        private int mileage;

        public int Id
        {
            get => id;
            set
            {
                // Zero is accepted and stays the value when Id is never assigned, because the
                // constructor does not set it.
                if (value < 0)
                    throw new ArgumentException("Id cannot be negative.");
                id = value;
            }
        }

        public int VehicleId
        {
            get => vehicleId;
            set
            {
                if (value < 0)
                    throw new ArgumentException("VehicleId cannot be negative.");
                vehicleId = value;
            }
        }

        public int TaskId
        {
            get => taskId;
            set
            {
                if (value < 0)
                    throw new ArgumentException("TaskId cannot be negative.");
                taskId = value;
            }
        }

        public string Note
        {
            get => note;
            set
            {
                // No check, so null or empty notes are kept as given.
                note = value; // Optional field
            }
        }

        public string TaskName
        {
            get => taskName;
            set
            {
                // A name is required even though TaskId already identifies the task, because the
                // name is stored alongside the id.
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("Task name cannot be empty.");
                taskName = value;
            }
        }
        public int Mileage
        {
            get => mileage;
            set
            {
                // Zero is rejected here, while Car.Mileage allows it.
                if (value <= 0)
                    throw new ArgumentException("Mileage must be positive.");
                mileage = value;
            }
        }

        /// <summary>
        /// Id is not a parameter. It stays 0 until it is assigned.
        /// </summary>
        public WorkLog(int vehicleId, int taskId,string taskName, string note, int mileage)
        {
            VehicleId = vehicleId;
            TaskId = taskId;
            TaskName = taskName;
            Note = note;
            Mileage = mileage;
        }
    }
}
