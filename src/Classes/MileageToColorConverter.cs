using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace CarMate01.Classes
{
    /// <summary>
    /// Maps a task's remaining mileage to a brush: overdue or due now is red, 1 to 4000 is yellow
    /// and above 4000 is green. Any value that is not an int gets black.
    /// </summary>
    public class MileageToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int mileage)
            {
                // the color scale is pretty arbitrary as every task has different mileage cap.
                if (mileage <= 0)
                    return new SolidColorBrush(Color.FromRgb(255, 51, 51)); //  Red
                else if (mileage > 0 && mileage <= 4000)
                    return new SolidColorBrush(Color.FromRgb(255, 204, 51)); // Yellow
                else if (mileage > 4000)
                    return new SolidColorBrush(Color.FromRgb(102, 255, 153)); // green
            }


            // Default brush if no other condition is met
            return new SolidColorBrush(Color.FromRgb(0, 0, 0)); ;
        }

        /// <summary>
        /// The binding is one-way only; a two-way binding would throw.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
