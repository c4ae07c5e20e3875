/*
 * Checks the car repository against a fresh database: mileage may only rise, a rename must change
 * the name, and deleting a car takes its tasks and work logs with it while another car's rows
 * stay. Each test seeds rows through the DataLayerTest helpers and reads back through new
 * repository objects.
 */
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
            // Equal mileage counts as no rise, so the second identical call returns false. The
            // lower value after it is refused too, and the stored figure stays 51000.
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
            // Renaming to the name the car already has returns false, just as an unchanged mileage
            // does.
            Assert.False(cars.EditName(car.Id, "Weekend"));
            Assert.Equal("Weekend", cars.GetCar(car.Id).Name);
        }

        [Fact]
        public void DeleteCarRemovesItsLogsTasksAndRowOnly()
        {
            Car car = AddCar("Old", 90000);
            // A second car with its own task and log shows the delete is limited to the given
            // car's Id.
            Car other = AddCar("Other", 5000);
            Models.Task oil = AddTask(car, "Oil", 10000, 80000);
            Models.Task belt = AddTask(car, "Belt", 60000, 30000);
            LogWork(car, oil, 85000);
            LogWork(car, belt, 89000);
            Models.Task otherTask = AddTask(other, "Tyres", 20000, 0);
            LogWork(other, otherTask, 4000);

            Assert.True(new CarRepository().DeleteCar(car));

            var cars = new CarRepository();
            var tasks = new TaskRepository();
            var logs = new WorkLogRepository();
            Assert.Null(cars.GetCar(car.Id));
            Assert.Empty(tasks.GetAllTasks(car.Id));
            Assert.Empty(logs.GetAllWorkLogs("VehicleId", car.Id));
            Assert.NotNull(cars.GetCar(other.Id));
            Assert.Single(tasks.GetAllTasks(other.Id));
            Assert.Single(logs.GetAllWorkLogs("VehicleId", other.Id));
        }
    }
}
