/*
 * Input-field validator that accepts only digits and adds punctuation at fixed text lengths, so
 * typing 1234567890 builds "(123) 456-7890". Each digit is appended at the end and the caret is
 * moved to the new end of the text, whatever position was passed in. Once the text holds 14 or
 * more characters, further digits leave it unchanged.
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Logs on every keystroke, whether the character is valid or not.
            Debug.Log("Trying to validate...");

            // Check for valid characters and increment pos and return the validated character.
            if (ch >= '0' && ch <= '9')
            {
                // The length before insertion selects the branch: only the case equal to it
                // appends, and earlier passes of the loop only overwrite pos.
                int length = text.Length;

                // Runs length + 1 times so that the case equal to length is reached. For a length
                // of 14 or more, no case matches it, so pos is left at 14 from case 13.
                for (int i = 0; i < length + 1; i++)
                {
                    switch (i)
                    {
                        case 0:     //  "("     pos = 2
                            {
                                if (i == length)
                                {
                                    // With empty text, the opening bracket is added with the first
                                    // digit, giving "(1" with the caret at 2.
                                    text += "(" + ch;
                                }
                                pos = 2; break;
                            }
                        case 1:     //  "X"     pos = 2
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 2; break;
                            }
                        case 2:     //  "XX"     pos = 3
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 3; break;
                            }
                        case 3:     //  "XXX"    pos = 6
                            {
                                if (i == length)
                                {
                                    // The third digit closes the group: "(12" becomes "(123) ",
                                    // six characters with the caret at 6. ch + ") " is string
                                    // concatenation.
                                    text += ch + ") ";
                                }
                                pos = 6; break;
                            }
                        case 4:     //  ") X"    pos = 7
                            {
                                if (i == length)
                                {
                                    // Lengths 4 and 5 cover text where ") " is missing or only
                                    // half present; for example, "(123" plus 4 gives "(123) 4".
                                    text += ") " + ch;
                                }
                                pos = 7; break;
                            }
                        case 5:     //  " XX"    pos = 7
                            {
                                if (i == length)
                                {
                                    text += " " + ch;
                                }
                                pos = 7; break;
                            }
                        case 6:     //  " XXX"   pos = 7
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 7; break;
                            }
                        case 7:     //  " XXXX"  pos = 8
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 8; break;
                            }
                        case 8:     //  " XXXX"  pos = 10
                            {
                                if (i == length)
                                {
                                    // The sixth digit adds the dash: "(123) 45" becomes "(123)
                                    // 456-" with the caret at 10.
                                    text += ch + "-";
                                }
                                pos = 10; break;
                            }
                        case 9:     //  "- X"  pos = 11
                            {
                                if (i == length)
                                {
                                    // A length of 9 means the dash is missing, so the dash is
                                    // added before the digit.
                                    text += "-" + ch;
                                }
                                pos = 11; break;
                            }
                        case 10:     //  "- XX"  pos = 11
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 11; break;
                            }
                        case 11:     //  "- XXX"  pos = 12
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 12; break;
                            }
                        case 12:     //  "- XXXX"  pos = 13
                            {
                                if (i == length)
                                {
                                    text += ch;
                                }
                                pos = 13; break;
                            }
                        case 13:     //  "- XXXXX"  pos = 14
                            {
                                if (i == length)
                                {
                                    // The tenth digit fills the last slot: "(123) 456-789" becomes
                                    // "(123) 456-7890", 14 characters.
                                    text += ch;
                                }
                                pos = 14; break;
                            }
                        default: break;
                    }


                }

                // Any digit from 0 to 9 is returned, including when the text was already full and
                // nothing was appended.
                return ch;
            }

            // Return 0 if the character was invalid.
            return (char)0;


        }
    }
}
