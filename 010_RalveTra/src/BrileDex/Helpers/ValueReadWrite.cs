/*
 * Converts C# primitive values to and from text by routing each one through a new engine value
 * wrapper, built from a type definition named after the matching EEngineDataType member. Write
 * methods load the value into the wrapper and take its string form, adding a one-letter type
 * suffix for the numeric types. Read methods pass the text to the wrapper's Read and cast the
 * result back. Each call builds its own wrapper, so calls share no state.
 */
using RalveTra;
using RalveTra.CCTypes;

namespace BrileDex.Helpers
{
    public class ValueReadWrite
    {
        public static string WriteFloat(float valueAsFloat)
        {
            var engFloat = new CCFloat(new ValueTypeDef(EEngineDataType.@float.ToString()));
            engFloat.FromFloat(valueAsFloat);
            // The type letter follows the engine's text: "f" for float, "n" for int, "l" for long,
            // "d" for double, and none for bool.
            return engFloat.CastToString() + "f";
        }

        public static float ReadFloat(string valueAsString)
        {
            var engFloat = new CCFloat(new ValueTypeDef(EEngineDataType.@float.ToString()));
            char floatSuffix = valueAsString[valueAsString.Length - 1];
            // The text goes to the engine reader as given, suffix included, so CCFloat decides
            // which forms it accepts.
            engFloat.Read(valueAsString);
            return engFloat.CastToFloat();
        }

        public static string WriteInt(int valueAsInt)
        {
            var engInt = new CCInt(new ValueTypeDef(EEngineDataType.@int.ToString()));
            engInt.FromInt(valueAsInt);
            return engInt.CastToString() + "n";
        }

        public static int ReadInt(string valueAsString)
        {
            var engInt = new CCInt(new ValueTypeDef(EEngineDataType.@int.ToString()));
            // Unlike ReadDouble, there is no check before the engine reader runs.
            engInt.Read(valueAsString);
            return engInt.CastToInt();
        }

        public static string WriteLong(long valueAsLong)
        {
            var engLong = new CCLong(new ValueTypeDef(EEngineDataType.@long.ToString()));
            engLong.FromLong(valueAsLong);
            return engLong.CastToString() + "l";
        }

        public static long ReadLong(string valueAsString)
        {
            var engLong = new CCLong(new ValueTypeDef(EEngineDataType.@long.ToString()));
            engLong.Read(valueAsString);
            return engLong.CastToLong();
        }
        
        public static string WriteDouble(double valueAsDouble)
        {
            var engFloat = new CCDouble(new ValueTypeDef(EEngineDataType.@double.ToString()));
            engFloat.FromDouble(valueAsDouble);
            return engFloat.CastToString() + "d";
        }

        public static double ReadDouble(string valueAsString)
        {
            var engDouble = new CCDouble(new ValueTypeDef(EEngineDataType.@double.ToString()));
            // Empty input throws IndexOutOfRangeException here, because the index works out to -1.
            char doubleSuffix = valueAsString[valueAsString.Length - 1];
            // Without a trailing 'd', the text must still parse as a plain double under the
            // current culture. For example, "1.5" passes and "1.5x" throws InvalidCastException.
            // The parsed value is discarded, and the engine then reads the original string.
            if (doubleSuffix != 'd')
            {
                if (!double.TryParse(valueAsString, out double result))
                {
                    throw new System.InvalidCastException();
                }
            }
            engDouble.Read(valueAsString);
            return engDouble.CastToDouble();
        }

        public static string WriteBool(bool valueAsBool)
        {
            var engBool = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            engBool.FromBool(valueAsBool);
            // Bool text gets no type suffix, unlike the numeric writers.
            return engBool.CastToString();
        }

        public static bool ReadBool(string valueAsString)
        {
            var engBool = new CCBool(new ValueTypeDef(EEngineDataType.@bool.ToString()));
            char floatSuffix = valueAsString[valueAsString.Length - 1];
            engBool.Read(valueAsString);
            return engBool.CastToBool();
        }
    }
}
