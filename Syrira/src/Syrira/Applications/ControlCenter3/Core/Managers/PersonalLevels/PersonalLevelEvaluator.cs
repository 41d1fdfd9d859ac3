/*
 * Converts saved time in seconds into a level number and the minute threshold for that level; the
 * private constructor leaves the static instance as the only way to call it.
 */
namespace Syrira.Applications.ControlCenter3.Core.Managers.PersonalLevels
{
    public class PersonalLevelEvaluator
    {
        public static volatile PersonalLevelEvaluator Instance = new PersonalLevelEvaluator();

        private PersonalLevelEvaluator()
        {
        }

        public int SyriraerLevel(double timeSavedInSeconds, out int minutesSavedForLevel)
        {
            // Truncates to whole minutes, so 119 seconds counts as 1 minute; negative input also
            // falls below 1 and yields level 1.
            int minutesSaved = (int)(timeSavedInSeconds / 60.0);

            if (minutesSaved < 1)
            {
                minutesSavedForLevel = 0;
                return 1;
            }
            if (minutesSaved == 1)
            {
                minutesSavedForLevel = 1;
                return 2;
            }
            if (minutesSaved <= 5)
            {
                minutesSavedForLevel = 5;
                return 3;
            }
            if (minutesSaved <= 10)
            {
                minutesSavedForLevel = 10;
                return 4;
            }
            if (minutesSaved <= 15)
            {
                minutesSavedForLevel = 15;
                return 5;
            }
            if (minutesSaved <= 20)
            {
                minutesSavedForLevel = 20;
                return 6;
            }
            if (minutesSaved <= 30)
            {
                minutesSavedForLevel = 30;
                return 7;
            }
            // Anything from 31 to 59 minutes gives level 8 with a reported threshold of 45.
            if (minutesSaved < 60)
            {
                minutesSavedForLevel = 45;
                return 8;
            }

            // Each whole hour adds one level: 150 minutes gives 2 hours, a threshold of 120 and
            // level 10.
            int hours = (int)(minutesSaved / 60.0);
            minutesSavedForLevel = hours * 60;
            return 8 + hours;
        }
    }
}
