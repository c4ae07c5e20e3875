/*
 * Checks that the fresh database holds the Vehicles, Tasks and WorkLog tables, starts with no
 * cars, and keeps an added car through a second InitializeDatabase call.
 */
using System.Collections.Generic;
using System.IO;
using CarMate01.Classes;
using CarMate01.Models;
using Xunit;

namespace CarMate01.Tests
{
    public class StartTests : DataLayerTest
    {
        [Fact]
        public void FreshStartMakesTablesAndListsAddedCar()
        {
            Assert.True(File.Exists(DbPath));
            // Subset lets the file hold other tables besides these three.
            Assert.Subset(new HashSet<string>(Tables()), new HashSet<string> { "Vehicles", "Tasks", "WorkLog" });
            var cars = new CarRepository();
            Assert.Empty(cars.GetAllCars());

            Assert.True(cars.AddCar(new Car("Daily", "Skoda", "Octavia", 2015, 120000)));
            // Running setup again on an existing file must leave the saved car in place.
            new DatabaseQueries().InitializeDatabase();

            Car car = Assert.Single(cars.GetAllCars());
            Assert.Equal(("Daily", "Skoda", "Octavia", 2015, 120000), (car.Name, car.Make, car.Model, car.Year, car.Mileage));
            Assert.True(car.Id > 0);
        }
    }
}
