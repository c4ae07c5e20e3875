/*
 * Saves a new mileage for a car. Save reads the value from the given text box, requires it to be
 * strictly greater than the car's current mileage, and writes it through
 * CarRepository.EditMileage. The in-memory Car is updated only after the repository reports
 * success, so the object and the stored row stay in step.
 */
using CarMate01;
using CarMate01.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CarMate01.Services
{
    class CarServices
    {
        //only for mileage editing it appears at the moment
        public bool Save(TextBox textBox, Car car)
        {
            CarRepository carRepository = new CarRepository();
            try
            {

                if (string.IsNullOrWhiteSpace(textBox.Text))
                {
                    MessageBox.Show("Mileage cannot be empty.");
                    return false; // Validation failed
                }

                int Mileage;
                // Non-numeric text throws FormatException, which is shown below.
                Mileage = int.Parse(textBox.Text);

                // Equal values are refused too. For a car at 50000, entering 50000 is rejected and
                // 50001 is accepted.
                if (car.Mileage >= Mileage)
                {
                    MessageBox.Show("New mileage has to be higher than the current value.");
                    return false;
                }
                
                if (carRepository.EditMileage(car.Id, Mileage))
                {
                    // Runs only after EditMileage returns true. On false or on an exception, the
                    // car keeps its old mileage.
                    car.Mileage = Mileage;
                    return true;
                }
                return false;
            }
            catch(FormatException FEx)
            {
                MessageBox.Show(FEx.Message);
                return false;
            }
            catch (Exception ex)
            {
                // Error handling
                MessageBox.Show(ex.Message);
                // Covers overflow from int.Parse and any exception thrown by the repository.
                return false;
            }
        }
    }
}
