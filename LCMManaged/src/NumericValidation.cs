using System;
using System.Globalization;

namespace LCMManaged
{
    /// <summary>
    /// Accepts text that is a whole number without sign or spaces, so Convert.ToUInt32 can take it.
    /// </summary>
    public class NumericValidation
    {
        public bool IsInputValid(string input)
        {
            UInt32 value;
            return UInt32.TryParse(input, NumberStyles.None, CultureInfo.InvariantCulture, out value);
        }
    }
}
