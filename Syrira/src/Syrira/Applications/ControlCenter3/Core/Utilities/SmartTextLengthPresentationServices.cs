/*
 * Truncates a string to a weighted length budget, where upper-case characters cost more than any
 * other character, and returns the text unchanged when it fits.
 */
using System.Collections.Generic;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public static class SmartTextLengthPresentationServices
    {
        public static string SmartAdjustText(this string text, double upperCharScore = 1.3, double lowerCharScore = 1,
          double maxScore = 16)
        {
            // Null or empty input yields an empty string, never null.
            if (text.IsNullOrEmpty())
            {
                return string.Empty;
            }
            var score = 0d;
            var list = new List<char>();

            foreach (var c in text)
            {
                if (char.IsUpper(c))
                {
                    score += upperCharScore;
                }
                else
                {
                    score += lowerCharScore;
                }
                // With defaults, sixteen lower-case letters score exactly 16 and are kept; twelve
                // capitals score 15.6, and the thirteenth (16.9) stops there.
                if (score > maxScore)
                {
                    // The kept prefix excludes the character that went over; no ellipsis is added.
                    return new string(list.ToArray());
                }
                list.Add(c);
            }

            return text;
        }
    }
}
