/*
 * A vehicle record whose property setters throw ArgumentException on invalid values. The
 * constructor assigns through those setters, so a bad argument fails construction. Id is not a
 * constructor parameter and stays 0 until it is set.
 */
using System;

namespace CarMate01.Models
{
    public class Car
    {
        private int id;
        private string name;
        /// <summary>
        /// Backs the Make property, which maps to the Manufacturer column.
        /// </summary>
        private string manufacturer;
        private string model;
        private int year;
        private int mileage;

        public int Id
        {
            get => id;
            set
            {
                // Zero is accepted and is also the default before Id is assigned.
                if (value < 0)
                    throw new ArgumentException("Id cannot be negative.");
                id = value;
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

        public string Make
        {
            get => manufacturer;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("Manufacturer cannot be empty.");
                manufacturer = value;
            }
        }

        public string Model
        {
            get => model;
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException("Model cannot be empty.");
                model = value;
            }
        }

        public int Year
        {
            get => year;
            set
            {
                // The range is 1886 through the current calendar year, read from the clock on each
                // set. A year after the current one is rejected.
                if (value < 1886 || value > DateTime.Now.Year)
                    throw new ArgumentException("Year is invalid.");
                year = value;
            }
        }

        public int Mileage
        {
            get => mileage;
            set
            {
                // Zero is allowed here, unlike WorkLog.Mileage, which must be positive.
                if (value < 0)
                    throw new ArgumentException("Mileage cannot be negative.");
                mileage = value;
            }
        }

        public Car(string name, string manufacturer, string model, int year, int mileage)
        {
            Name = name;
            Make = manufacturer;
            Model = model;
            Year = year;
            Mileage = mileage;
        }
    }
}
