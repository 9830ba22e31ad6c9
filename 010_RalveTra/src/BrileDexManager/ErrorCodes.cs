/*
 * Groups four distinct negative integer error codes, named for function lookup and signature
 * matching failures.
 */
namespace BrileDexManager
{
    internal static class ErrorCodes
    {
        public const int ERROCODE_NO_SIGNATURE_MATCH = -1;
        public const int ERROCODE_NOT_A_FUNCTION = -2;
        public const int ERROCODE_UNKNOWN_FUNCTION = -3;
        public const int ERROCODE_AMBIGUOUS_SIGNATURE = -4;
    }
}
