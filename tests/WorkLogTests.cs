/*
 * Checks that a logged job reads back by car and by task and raises the task's LastDone. It also
 * checks that deleting logs sets LastDone from the logs left, and that an unknown filter column is
 * refused.
 */
using System.Windows;
using CarMate01.Models;
using Xunit;

namespace CarMate01.Tests
{
    public class WorkLogTests : DataLayerTest
    {
        [Fact]
        public void LogWorkIsReadBackByCarAndTaskAndRaisesLastDone()
        {
            Car car = AddCar("Daily", 50000);
            Models.Task task = AddTask(car, "Oil", 10000, 40000);

            LogWork(car, task, 49500);

            var logs = new WorkLogRepository();
            WorkLog log = Assert.Single(logs.GetAllWorkLogs("VehicleId", car.Id));
            Assert.Equal((task.Id, "Oil", "note", 49500), (log.TaskId, log.TaskName, log.Note, log.Mileage));
            // The same log comes back whether filtered on VehicleId or TaskId.
            Assert.Equal(log.Id, Assert.Single(logs.GetAllWorkLogs("TaskId", task.Id)).Id);
            Assert.Equal(49500, new TaskRepository().GetTask(task.Id).LastDone);
        }

        [Fact]
        public void DeleteWorkLogWorksOutLastDoneFromTheLogsLeft()
        {
            Car car = AddCar("Daily", 50000);
            Models.Task task = AddTask(car, "Oil", 10000, 0);
            LogWork(car, task, 42000);
            LogWork(car, task, 49000);
            var logs = new WorkLogRepository();
            var tasks = new TaskRepository();

            WorkLog highest = logs.GetAllWorkLogs("TaskId", task.Id).Find(l => l.Mileage == 49000);
            Assert.True(logs.DeleteWorkLog(highest));
            // After the 49000 log goes, the remaining 42000 log sets LastDone; with no logs left
            // it falls to 0.
            Assert.Equal(42000, tasks.GetTask(task.Id).LastDone);

            Assert.True(logs.DeleteWorkLog(Assert.Single(logs.GetAllWorkLogs("TaskId", task.Id))));
            Assert.Equal(0, tasks.GetTask(task.Id).LastDone);
        }

        [Fact]
        public void GetAllWorkLogsRefusesAColumnOutsideTheAllowedSet()
        {
            // A column text outside the allowed names gives an empty list and records the error
            // message through MessageBox.Show.
            Assert.Empty(new WorkLogRepository().GetAllWorkLogs("1 = 1 OR Id", 0));
            Assert.Contains("Error loading work logs: invalid filter column.", MessageBox.Shown);
        }
    }
}
