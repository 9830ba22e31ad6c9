/*
 * A pair of start and stop positions into a code flow; both stay zero until a constructor or
 * caller sets them.
 */
namespace BrileDex.FlowParsers
{
    public class CodeBlock
    {
        public int StartPosition = 0;
        public int StopPosition = 0;
        public CodeBlock()
        {

        }
        public CodeBlock(int start, int stop)
        {
            StartPosition = start;
            StopPosition = stop;
        }
    }
}
