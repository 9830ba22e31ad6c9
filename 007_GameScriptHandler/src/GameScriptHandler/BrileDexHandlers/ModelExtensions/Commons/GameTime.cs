/*
 * Lets scripts read and advance the game clock held in the shared game data. RegisterModules binds
 * each script name under "modules.gametime" to one of the handlers in this class, so it must run
 * before any script calls them. The read handlers take the current value from
 * GameData.Singleton.Instance.GameData.GameTime and wrap it in a VariableValue. The wait handlers
 * work out a number of minutes and add it to GameMinute. The leftToday handler only computes a
 * result and changes nothing. Every handler reads parameters by position, in the order given at
 * registration.
 */
using RalveTra;
using GameData;
using System.Collections.Generic;
using System.Threading;


namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons
{
    /// <summary>
    /// gametime related functionality
    /// </summary>
    static class GameTime
    {
        /// <summary>
        /// registers the modules and all their strings 
        /// </summary>
        public static void RegisterModules()
        {
            // The order of the DocumentedParameter entries is the order scripts pass arguments in,
            // and it is the index each handler reads from parameters. A fresh list is built for
            // each registration, and ToArray copies it into the array that RegisterSolver
            // receives.
            var lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "minutes", ElementType = "int", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "waitMinutes",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_waitMinutes);

            // An empty list registers a solver that takes no arguments. The handler for it never
            // reads the parameters list.
            lparams = new List<DocumentedParameter>() {
                
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "hour",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_hour);


            lparams = new List<DocumentedParameter>() {

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "minute",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_minute);


            lparams = new List<DocumentedParameter>() {

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "day",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_day);

            lparams = new List<DocumentedParameter>() {

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "weekDay",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_weekDay);

            lparams = new List<DocumentedParameter>() {

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "timeString",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_timeString);

            lparams = new List<DocumentedParameter>() {

            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "weekNumber",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_weekNumber);

            // untilHour comes before untilMinute, matching parameters[0] and parameters[1] in
            // Hnd_leftToday.
            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "untilHour", ElementType = "int", ElementDocumentation = ""},
                new DocumentedParameter {ElementName = "untilMinute", ElementType = "int", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "leftToday",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_leftToday);

            // timeOfDay is a single count of minutes that Hnd_waitUntil splits into an hour and a
            // minute itself, not an hour value.
            lparams = new List<DocumentedParameter>() {
                new DocumentedParameter {ElementName = "timeOfDay", ElementType = "int", ElementDocumentation = ""}
            };
            BrileDexManager.Solver.Instance.RegisterSolver("modules.gametime", new Documented
            {
                ElementName = "waitUntil",
                ElementDocumentation = ""
            }, lparams.ToArray(), Hnd_waitUntil);

        }

        /// <summary>
        /// waits a certain amount of in-game minutes
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_waitMinutes(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            // The clock is advanced by changing GameMinute on the shared game data object, so the
            // change is seen by every later read of the game time.
            AllGameData gameData = GameData.Singleton.Instance.GameData;
            int minutes = parameters[0].CastToInt();
            // The script value is added as is, with no range check here, so a negative argument
            // moves GameMinute backwards by that amount.
            gameData.GameTime.GameMinute += minutes;
            // Returns null instead of a VariableValue because this solver only advances time and
            // produces no value.
            return null;
        }

        /// <summary>
        /// gets the current hour
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_hour(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetHour();
            
            // Each read handler follows this pattern: it wraps the raw value in a VariableValue
            // whose type definition is named after the value's type, here "int".
            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// gets the current minute of the hour
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_minute(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetMinute();
         

            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// gets the current day
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_day(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetDay();


            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// gets the current weekday
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_weekDay(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetWeekDay();


            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// gets the formatted time string
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_timeString(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetTimeString();


            // Unlike the other read handlers, this one declares its result as "string", because
            // GetTimeString returns formatted text rather than a number.
            VariableValue rowNr = new VariableValue(new ValueTypeDef("string"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// gets the current week number
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_weekNumber(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var val = GameData.Singleton.Instance.GameData.GameTime.GetWeekNumber();


            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(val);
            return rowNr;
        }

        /// <summary>
        /// the minutes left until a particular time of today. If that time has already passed, 0 is returned.
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_leftToday(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            AllGameData gameData = GameData.Singleton.Instance.GameData;
            // Turns the current clock into minutes since midnight, for example 14:30 becomes 14 *
            // 60 + 30 = 870.
            int passedTotalMinutes = gameData.GameTime.GetHour() * 60 +gameData.GameTime.GetMinute();
            // The target time is turned into minutes in the same way, for example untilHour 16 and
            // untilMinute 15 give 975, so 975 - 870 = 105 minutes are left.
            int goalTotalMinutes = parameters[0].CastToInt()*60 + parameters[1].CastToInt();
            int leftMinutes = goalTotalMinutes - passedTotalMinutes;
            // If the target has already passed, for example at 17:00 (1020 > 975), the negative
            // difference is replaced by 0. When the two times are equal, the difference is already
            // 0.
            if(passedTotalMinutes > goalTotalMinutes)
            {
                leftMinutes = 0;
            }

            
            VariableValue rowNr = new VariableValue(new ValueTypeDef("int"));
            rowNr.SetValue(leftMinutes);
            return rowNr;
        }

        /// <summary>
        /// waits until a given hour in today. If time already gone, then wait until next day
        /// </summary>
        /// <param name="method"></param>
        /// <param name="parameters"></param>
        /// <param name="ct"></param>
        /// <param name="threadId"></param>
        /// <returns></returns>
        public static VariableValue Hnd_waitUntil(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            AllGameData gameData = GameData.Singleton.Instance.GameData;
           
            // The argument is a number of minutes since midnight, for example 605.
            int param = parameters[0].CastToInt();
            // The remainder gives the minute within the hour, 605 % 60 = 5, and subtracting it
            // first makes the division exact, (605 - 5) / 60 = 10. So 605 means 10:05.
            int minute = param % 60;
            int hour = (param - minute)/60;
            // WaitUntilTime returns how many minutes to wait until that hour and minute. The next
            // line advances the clock by that count.
            int minutesWaited = gameData.GameTime.WaitUntilTime(hour, minute);
            gameData.GameTime.GameMinute += minutesWaited;

            return null;
        }
    }
}
