/*
 * Checks that the Car, Task and WorkLog constructors throw ArgumentException on invalid values. It
 * does not touch the database, since the class does not derive from DataLayerTest.
 */
using System;
using CarMate01.Models;
using Xunit;

namespace CarMate01.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void CarRefusesBlankTextYearsOutsideRangeAndNegativeMileage()
        {
            Assert.Throws<ArgumentException>(() => new Car(" ", "Make", "Model", 2010, 0));
            Assert.Throws<ArgumentException>(() => new Car("Name", "", "Model", 2010, 0));
            Assert.Throws<ArgumentException>(() => new Car("Name", "Make", null, 2010, 0));
            // The year range runs from 1886 up to the current year: 1885 and next year throw,
            // while 1886 is kept as given.
            Assert.Throws<ArgumentException>(() => new Car("Name", "Make", "Model", 1885, 0));
            Assert.Throws<ArgumentException>(() => new Car("Name", "Make", "Model", DateTime.Now.Year + 1, 0));
            // Mileage of zero is accepted for a car; only negative values throw.
            Assert.Throws<ArgumentException>(() => new Car("Name", "Make", "Model", 2010, -1));
            Assert.Equal(1886, new Car("Name", "Make", "Model", 1886, 0).Year);
        }

        [Fact]
        public void TaskRefusesBlankNameAndIntervalOfZeroOrLess()
        {
            Assert.Throws<ArgumentException>(() => new Models.Task(1, " ", "desc", 1000, 0));
            // An interval of zero throws as well as a negative one, while a LastDone of 0 is
            // accepted.
            Assert.Throws<ArgumentException>(() => new Models.Task(1, "Oil", "desc", 0, 0));
            Assert.Throws<ArgumentException>(() => new Models.Task(1, "Oil", "desc", -5, 0));
        }

        [Fact]
        public void WorkLogRefusesBlankTaskNameAndMileageOfZeroOrLess()
        {
            Assert.Throws<ArgumentException>(() => new WorkLog(1, 1, "", "note", 100));
            // Unlike a car, a work log needs mileage above zero, so 0 throws as well as -1.
            Assert.Throws<ArgumentException>(() => new WorkLog(1, 1, "Oil", "note", 0));
            Assert.Throws<ArgumentException>(() => new WorkLog(1, 1, "Oil", "note", -1));
        }
    }
}
