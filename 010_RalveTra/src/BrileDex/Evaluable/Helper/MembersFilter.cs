/*
 * Carries the two visibility switches used when resolving members.
 */
namespace BrileDex.Evaluable.Helper
{
    public class MembersFilter
    {
        public bool OnlyPublic { get; set; }
        public bool OnlyStatics { get; set; }
    }
}
