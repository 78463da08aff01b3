using System;

namespace LCMManaged
{
    /// <summary>
    /// Accepts a profile name only when it is not empty and no profile has it yet.
    /// </summary>
    public class ProfileNameValidation
    {
        public bool IsInputValid(string input)
        {
            if (String.IsNullOrEmpty(input))
            {
                return false;
            }
            return ProfileManager.Instance.IsProfileUnique(input);
        }
    }
}
