/*
 * Two TextMeshPro input validators, each called with one typed character plus the current text and
 * caret position passed by reference. Validate returns the character when it is accepted and 0
 * when it is rejected. The digit validator appends any digit, while the phone validator appends
 * digits and inserts the brackets, space and dash of a (123) 456-7890 layout according to the
 * current text length.
 */
using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Simple Input Validator example for Digits.
    /// </summary>
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                // Appends the digit and moves the caret one place right, so the character lands at
                // the end whatever pos was.
                text += ch.ToString();
                pos += 1;
                return ch;
            }

            return (char)0; // Return null if input does not fall within a digit.
        }
    }


    /// <summary>
    /// Simple Input Validator example for a Phone Numbers.
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");

            if (ch < '0' || ch > '9')
                return (char)0;

            int textLength = text.Length;

            // Every case up to the current length sets pos, but only the case equal to the length
            // changes text, so pos ends at that case's value.
            for (int i = 0; i < textLength + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == textLength) text = "(" + ch.ToString();
                        pos = 2;
                        break;
                    case 1:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 2;
                        break;
                    case 2:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 3;
                        break;
                    case 3:
                        // Typing the third digit into "(12" gives "(123) " with the caret at 6.
                        if (i == textLength) text = text + ch.ToString() + ") ";
                        pos = 6;
                        break;
                    case 4:
                        // Reached only when the text is four characters long, for example "(123",
                        // so the bracket and space come before the digit.
                        if (i == textLength) text = text + ") " + ch.ToString();
                        pos = 7;
                        break;
                    case 5:
                        if (i == textLength) text = text + " " + ch.ToString();
                        pos = 7;
                        break;
                    case 6:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 7;
                        break;
                    case 7:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 8;
                        break;
                    case 8:
                        // The sixth digit is followed by a dash: "(123) 45" plus 6 gives "(123)
                        // 456-", with the caret at 10.
                        if (i == textLength) text = text + ch.ToString() + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == textLength) text = text + "-" + ch.ToString();
                        pos = 11;
                        break;
                    case 10:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 11;
                        break;
                    case 11:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 12;
                        break;
                    case 12:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 13;
                        break;
                    case 13:
                        if (i == textLength) text = text + ch.ToString();
                        pos = 14;
                        break;
                }
            }

            // With 14 or more characters no case appends text; pos ends at 14 and ch is returned.
            return ch;
        }
    }
}
