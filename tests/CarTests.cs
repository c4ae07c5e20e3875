using CarMate01.Models;
using Xunit;

namespace CarMate01.Tests
{
    public class CarTests : DataLayerTest
    {
        [Fact]
        public void RaiseMileageStoresHigherAndRefusesEqualOrLower()
        {
            Car car = AddCar("Daily", 50000);
            var cars = new CarRepository();

            Assert.True(cars.EditMileage(car.Id, 51000));
            Assert.False(cars.EditMileage(car.Id, 51000));
            Assert.False(cars.EditMileage(car.Id, 49000));
            Assert.Equal(51000, cars.GetCar(car.Id).Mileage);
        }

        [Fact]
        public void RenameCarStoresNewNameAndRefusesSameName()
        {
            Car car = AddCar("Daily", 50000);
            var cars = new CarRepository();

            Assert.True(cars.EditName(car.Id, "Weekend"));
            Assert.False(cars.EditName(car.Id, "Weekend"));
            Assert.Equal("Weekend", cars.GetCar(car.Id).Name);
        }

        [Fact]
        public void DeleteCarRemovesItsLogsTasksAndRowOnly()
        {
            Car car = AddCar("Old", 90000);
            Car other = AddCar("Other", 5000);
            Models.Task oil = AddTask(car, "Oil", 10000, 80000);
            Models.Task belt = AddTask(car, "Belt", 60000, 30000);
            LogWork(car, oil, 85000);
            LogWork(car, belt, 89000);
            Models.Task otherTask = AddTask(other, "Tyres", 20000, 0);
            LogWork(other, otherTask, 4000);

            Assert.True(new CarRepository().DeleteCar(car));

            Assert.Equal(0, Count("Vehicles", "Id", car.Id));
            Assert.Equal(0, Count("Tasks", "VehicleId", car.Id));
            Assert.Equal(0, Count("WorkLog", "VehicleId", car.Id));
            Assert.Equal(1, Count("Vehicles", "Id", other.Id));
            Assert.Equal(1, Count("Tasks", "VehicleId", other.Id));
            Assert.Equal(1, Count("WorkLog", "VehicleId", other.Id));
        }
    }
}
