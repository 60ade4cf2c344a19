/*
 * Input-field validator that accepts only the digits 0 to 9. Each accepted digit is appended to
 * the end of the text, whatever the caret position, and the caret then advances by one.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid characters and increment pos and return the validated character.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;

                return ch;
            }

            // Return 0 if the character was invalid.
            return (char)0;


        }
    }
}
