/*
 * Times code sections with one shared static stopwatch. Begin restarts it, and MeasureAndReport
 * reads the ticks elapsed since the last restart and formats them with a description and a thread
 * number. Begin does nothing for threads other than 1, so readings taken on other threads still
 * run from the last thread-1 Begin.
 */
using System.Diagnostics;
using System.Text;

namespace SOLBETIX.Misc
{
    public static class Performance
    {
        #region Fields

        // Create a new Stopwatch.
        private static readonly Stopwatch _stopWatch = new Stopwatch();

        #endregion

        #region Methods

        public static void Begin(int thread = 1)
        {
            // Disble this feature for
            // non-main threads.
            if (thread != 1)
                return;

            Begin(_stopWatch);
        }

        private static void Begin(Stopwatch stopWatch)
        {
            stopWatch.Restart();
        }

        public static void MeasureAndReport(string description, int thread = 1)
        {
            MeasureAndReport(_stopWatch, description, thread);
        }

        private static void MeasureAndReport(Stopwatch stopWatch, string description, int thread)
        {
            var tkS = stopWatch.ElapsedTicks;
            // Integer division truncates, so 25,000 ticks give 2.
            var msS = tkS / 10_000;

            // The padding right-aligns the columns: 12 characters for ticks, 6 for the quotient
            // and 2 for the thread number.
            var tk = tkS.ToString().PadLeft(12);
            var ms = msS.ToString().PadLeft(6);
            var tn = thread.ToString().PadLeft(2);
            
            StringBuilder sb = new StringBuilder();
            sb.Append(tk);
            sb.Append(" tks |");
            sb.Append(ms);
            sb.Append(" ms| ");
            sb.Append(tn);
            sb.Append(" | ");
            sb.Append(description);
            sb.ToString();
        }

        #endregion
    }
}
