/*
 * Checks the task repository: adding and reading back a task, listing only one car's tasks,
 * editing description, interval and name, and deleting a task with its logs. Cars and tasks come
 * from the DataLayerTest helpers, which return them with their database Ids.
 */
using System.Collections.Generic;
using CarMate01.Models;
using Xunit;

namespace CarMate01.Tests
{
    public class TaskTests : DataLayerTest
    {
        [Fact]
        public void AddTaskIsReadBackWithItsFields()
        {
            Car car = AddCar("Daily", 50000);
            var tasks = new TaskRepository();

            Assert.True(tasks.AddTask(new Models.Task(car.Id, "Oil", "5W-30", 10000, 45000)));

            Models.Task task = Assert.Single(tasks.GetAllTasks(car.Id));
            Assert.Equal((car.Id, "Oil", "5W-30", 10000, 45000), (task.VehicleId, task.Name, task.Description, task.Interval, task.LastDone));
            Assert.True(task.Id > 0);
        }

        [Fact]
        public void OpenCarListsOnlyItsTasksWithDueMileageFromTheCar()
        {
            Car car = AddCar("Daily", 47000);
            AddTask(car, "Oil", 10000, 40000);
            AddTask(car, "Brakes", 5000, 30000);
            // The other car's task must not appear in this car's list.
            AddTask(AddCar("Other", 1000), "Tyres", 20000, 0);

            List<Models.Task> tasks = new TaskRepository().GetAllTasks(car.Id);
            Assert.Equal(2, tasks.Count);
            Models.Task oil = tasks.Find(t => t.Name == "Oil"), brakes = tasks.Find(t => t.Name == "Brakes");
            // Before the task has its car, DueMileage reads 10000, the interval.
            Assert.Equal(10000, oil.DueMileage);

            // As CarDetails.LoadTasks does: each task gets the car.
            tasks.ForEach(t => t.Car = car);
            // With the car at 47000, Oil gives 40000 + 10000 - 47000 = 3000 left. Brakes gives
            // 30000 + 5000 - 47000 = -12000, already past due.
            Assert.Equal(3000, oil.DueMileage);
            Assert.Equal(-12000, brakes.DueMileage);
        }

        [Fact]
        public void EditTaskStoresDescriptionAndIntervalAndRefusesSameInterval()
        {
            Car car = AddCar("Daily", 50000);
            Models.Task task = AddTask(car, "Oil", 10000, 45000);
            var tasks = new TaskRepository();

            task.Description = "Synthetic";
            task.Interval = 15000;
            // The edit methods take the changed task object and store its field. A second
            // EditInterval with the same 15000 returns false.
            Assert.True(tasks.EditDescription(task));
            Assert.True(tasks.EditInterval(task));
            Assert.False(tasks.EditInterval(task));

            Models.Task stored = tasks.GetTask(task.Id);
            Assert.Equal(("Synthetic", 15000), (stored.Description, stored.Interval));
        }

        [Fact]
        public void RenameTaskStoresNewName()
        {
            Models.Task task = AddTask(AddCar("Daily", 50000), "Oil", 10000, 45000);
            var tasks = new TaskRepository();

            task.Name = "Oil and filter";
            Assert.True(tasks.EditName(task));
            Assert.Equal("Oil and filter", tasks.GetTask(task.Id).Name);
        }

        [Fact]
        public void DeleteTaskRemovesItAndItsLogsOnly()
        {
            Car car = AddCar("Daily", 50000);
            // Both tasks start at LastDone 0, so each LogWork call raises it.
            Models.Task oil = AddTask(car, "Oil", 10000, 0);
            Models.Task belt = AddTask(car, "Belt", 60000, 0);
            LogWork(car, oil, 40000);
            LogWork(car, oil, 49000);
            LogWork(car, belt, 45000);

            // Only the Oil task's two logs go; the Belt log must remain.
            Assert.True(new TaskRepository().DeleteTask(oil));

            Assert.Null(new TaskRepository().GetTask(oil.Id));
            Assert.Empty(new WorkLogRepository().GetAllWorkLogs("TaskId", oil.Id));
            Assert.Single(new WorkLogRepository().GetAllWorkLogs("TaskId", belt.Id));
        }
    }
}
