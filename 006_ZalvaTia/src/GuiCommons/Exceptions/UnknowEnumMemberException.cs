using System;

namespace GuiCommons.Exceptions
{
    /// <summary>
    /// A switch met an enum member it has no case for.
    /// </summary>
    public class UnknowEnumMemberException : Exception
    {
        public UnknowEnumMemberException(string message) : base(message)
        {
        }

        public static UnknowEnumMemberException Create<T>(T member)
        {
            return new UnknowEnumMemberException($"Unknown member {member} of {typeof(T).Name}!");
        }
    }
}
