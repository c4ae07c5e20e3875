/*
 * A maintenance task tied to a vehicle by VehicleId. It repeats every Interval units of mileage
 * and was last done at the LastDone reading. Setters enforce non-negative ids and readings, a
 * positive interval and a non-empty name. When the optional Car reference is set, DueMileage uses
 * the car's current mileage to compute how much distance remains before the task is due.
 */
using System;

namespace CarMate01.Models
{
    public class Task
    {
        private int id;
        private int vehicleId;
        private string name;
        private string description;
        private int interval;
        private int lastDone;

        /// <summary>
        /// Remaining distance is Interval minus the distance since LastDone. For example, with
        /// Interval 10000, LastDone 50000 and Car.Mileage 57000, the result is 10000 - 7000 = 3000.
        /// Past the due point it goes negative. Without a Car it returns the full Interval.
        /// </summary>
        public int DueMileage 
            {
            get
            {
                if (Car != null)
                {
                    return Interval - (Car.Mileage - LastDone);
                }
                else
                return Interval;
            }
            }

        /// <summary>
        /// Not validated against VehicleId, and neither the constructor nor Clone assigns it.
        /// </summary>
        public Car Car { get; set; }
        public int Id
        {
            get => id;
            set
            {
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

        public string Name
        {
            get => name;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("Name cannot be empty.");
                name = value;
            }
        }

        public string Description
        {
            get => description;
            set
            {
                // Description accepts null or empty values, which matches the nullable column.
                description = value;
            }
        }

        public int Interval
        {
            get => interval;
            set
            {
                // Zero is rejected, so DueMileage always starts from a positive interval.
                if (value <= 0)
                    throw new ArgumentException("Interval must be positive.");
                interval = value;
            }
        }

        public int LastDone
        {
            get => lastDone;
            set
            {
                if (value < 0)
                    throw new ArgumentException("Mileage cannot be negative.");
                lastDone = value;
            }
        }

        /// <summary>
        /// Sets neither Id nor Car. Id stays 0 until it is assigned.
        /// </summary>
        public Task(int vehicleId, string name, string description, int interval, int lastDone)
        {
            VehicleId = vehicleId;
            Name = name;
            Description = description;
            Interval = interval;
            LastDone = lastDone;
        }


        //Overriding toString() for the task so that it only uses
        //the tasks name when displaying the task in the combo box
        public override string ToString()
        {
            return Name;
        }

        // Creates a copy so the tasks list remains intact and is only used for retrieval
        public Task Clone()
        {
            // Copies Id and the five data fields but not Car, so the copy's DueMileage returns
            // plain Interval until a Car is assigned.
            return new Task(VehicleId, Name, Description, Interval, LastDone)
            {
                Id = Id
            };
        }

        public int ReturnInterval()
        {
            return Interval;
        }
        public string ReturnDescription()
        {
            return Description;
        }
    }
}
