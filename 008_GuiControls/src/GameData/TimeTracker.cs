namespace GameData
{
    /// <summary>
    /// The in-game clock, counted in game minutes from the start of the game (day 1, 00:00).
    /// </summary>
    public class TimeTracker
    {
        private const int MINUTES_PER_HOUR = 60;
        private const int MINUTES_PER_DAY = 24 * MINUTES_PER_HOUR;
        private const int DAYS_PER_WEEK = 7;

        public int GameMinute { get; set; }

        /// <summary>
        /// Hour of the day, 0-23.
        /// </summary>
        public int GetHour()
        {
            return GameMinute % MINUTES_PER_DAY / MINUTES_PER_HOUR;
        }

        /// <summary>
        /// Minute of the hour, 0-59.
        /// </summary>
        public int GetMinute()
        {
            return GameMinute % MINUTES_PER_HOUR;
        }

        /// <summary>
        /// Day of the game, the first day is 1.
        /// </summary>
        public int GetDay()
        {
            return GameMinute / MINUTES_PER_DAY + 1;
        }

        /// <summary>
        /// Day of the week, 1-7, the first day of the game is 1.
        /// </summary>
        public int GetWeekDay()
        {
            return (GetDay() - 1) % DAYS_PER_WEEK + 1;
        }

        /// <summary>
        /// Week of the game, the first week is 1.
        /// </summary>
        public int GetWeekNumber()
        {
            return (GetDay() - 1) / DAYS_PER_WEEK + 1;
        }

        /// <summary>
        /// The time of day, formatted by SysConfig.Localization.TimeOfDayFormat ({0} hour, {1} minute).
        /// </summary>
        public string GetTimeString()
        {
            return string.Format(SysConfig.Localization.TimeOfDayFormat, GetHour(), GetMinute());
        }

        /// <summary>
        /// The minutes to wait until the given time of day: today if it has not passed yet, otherwise tomorrow.
        /// </summary>
        public int WaitUntilTime(int hour, int minute)
        {
            int now = GameMinute % MINUTES_PER_DAY;
            int goal = hour * MINUTES_PER_HOUR + minute;

            if (goal >= now)
            {
                return goal - now;
            }

            return goal + MINUTES_PER_DAY - now;
        }
    }
}
