/*
 * Static helpers for user input: a fixed comma-grouped number format for frequencies, and three
 * checks that test whether text parses as hex, int or double.
 */
namespace TALRELIO
{
    using System;
    using System.Windows.Forms;
    using System.Globalization;
    
    public class Module_Control_Common_Utilities
    {
        /************************************************************************/
        /* General Freq Convert */
        /***********************************************************************/
        public static string FreqFormat(double x)
        {
            NumberFormatInfo numberFormatter;

            // en-US with user overrides turned off, so the output does not depend on machine
            // settings. "N" adds grouping and two decimals: 1234567.5 becomes "1,234,567.50".
            numberFormatter = (new CultureInfo("en-US", false)).NumberFormat;
            numberFormatter.NumberGroupSeparator = ",";
            return x.ToString("N", numberFormatter);
        }

        /// <summary>
        /// Returns true when x fails to parse and false when it is valid. Empty text counts as
        /// invalid but shows no message box.
        /// </summary>
        public static bool QualifyHexNumber(string x)
        {
            ulong k;

            try
            {
                k = (ulong)Convert.ToInt64(x, 16);
            }
            catch (Exception ex)
            {
                if (x.Length != 0)
                    MessageBox.Show("Invalid Hex. Number " + x);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as QualifyHexNumber, but for a decimal value in the Int32 range.
        /// </summary>
        public static bool QualifyNumber(string x)
        {
            int k;

            try
            {
                k = Convert.ToInt32(x);
            }
            catch (Exception ex)
            {
                if (x.Length != 0)
                    MessageBox.Show("Invalid Number " + x);
                return true;
            }
            return false;
        }

        public static bool QualifyDouble(string x)
        {
            double y;
			try
			{
				y = Convert.ToDouble(x);
			}
			catch (Exception ex)
			{
				if (x.Length != 0)
                    MessageBox.Show("Invalid Floating Number " + x);
				return true;
			}
			return false;
		}
    }
}
