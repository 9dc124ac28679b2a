/*
 * Maps unit symbols written in text to Revit display units, so that values can be converted to and
 * from Revit's internal units. A static constructor fills two lookup tables once. The first,
 * converters, pairs each lowercase symbol with a DisplayUnitType, a scale factor and an offset.
 * The second, parameterTypes, maps a few symbols to ParameterType names. For a string such as
 * "12.5 mm", ExtractUnitFromString finds the longest known symbol after the first space and
 * ExtractValueFromString returns the leading token; the value and symbol can then go to
 * ConvertToInternalUnits or ConvertFromInternalUnits. Every lookup lowercases the symbol first,
 * and an unknown symbol leaves the value unchanged or gives the Number parameter type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// Provides utility classes to convert between SI units and Revit units
    /// </summary>
    public static class RevitUnitUtils
    {
        /// <summary>
        /// One table entry. A value in the key's unit is first converted as though it were in
        /// RevitUnitType and is then scaled, so Factor is how many RevitUnitType units one unit of
        /// the key equals. For "km" the Revit unit is metres, so Factor is 1000.
        /// </summary>
        private struct RevitUnitConversion
        {
            public DisplayUnitType RevitUnitType;

            /// <summary>
            /// Applied as a multiplier after UnitUtils converts into internal units and divided out
            /// after it converts back. No entry in the table uses zero, which
            /// ConvertFromInternalUnits would divide by.
            /// </summary>
            public double Factor;

            /// <summary>
            /// Added in internal units after scaling and subtracted before converting back; every
            /// entry in the table sets it to 0.
            /// </summary>
            public double Offset;

            public RevitUnitConversion(DisplayUnitType rUnitType, double factor, double offset)
            {
                RevitUnitType = rUnitType;
                Factor = factor;
                Offset = offset;
            }
        }

        /// <summary>
        /// Keyed by lowercase unit symbol. Several spellings of one unit, such as mm2 and mm^2 or
        /// lb and lbs., have identical entries. Some keys contain spaces, and only the multi-word
        /// suffix search in ExtractUnitFromString can find them.
        /// </summary>
        private static IDictionary<string, RevitUnitConversion> converters;

        /// <summary>
        /// Runs once, before the class is first used, and fills both tables. Nothing in the class
        /// writes to them afterwards, so every later call only reads them.
        /// </summary>
        static RevitUnitUtils()
        {
            converters = new Dictionary<string, RevitUnitConversion>();
            // A unit without its own DisplayUnitType reuses a related one with a factor: µm goes
            // through millimetres times 0.001, and km through metres times 1000.
            converters["µm"] = new RevitUnitConversion(DisplayUnitType.DUT_MILLIMETERS, 0.001, 0);
            converters["mm"] = new RevitUnitConversion(DisplayUnitType.DUT_MILLIMETERS, 1, 0);
            converters["cm"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIMETERS, 1, 0);
            converters["dm"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMETERS, 1, 0);
            converters["m"] = new RevitUnitConversion(DisplayUnitType.DUT_METERS, 1, 0);
            converters["km"] = new RevitUnitConversion(DisplayUnitType.DUT_METERS, 1000, 0);
            converters["in"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_INCHES, 1, 0);
            converters["inch"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_INCHES, 1, 0);
            converters["inch/10"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_INCHES, 0.1, 0);
            converters["inch/100"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_INCHES, 0.01, 0);
            converters["ft"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_FEET, 1, 0);
            converters["feet"] = new RevitUnitConversion(DisplayUnitType.DUT_DECIMAL_FEET, 1, 0);
            converters["mm^2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_MILLIMETERS, 1, 0);
            converters["cm^2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_CENTIMETERS, 1, 0);
            // Area prefixes without a matching Revit unit scale a smaller one. 1 dm^2 is 100 cm^2,
            // so 3 dm^2 becomes the internal value of 300 cm^2.
            converters["dm^2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_CENTIMETERS, 100, 0);
            converters["m^2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_METERS, 1, 0);
            converters["km^2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_METERS, 1000000, 0);
            converters["sqin"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_INCHES, 1, 0);
            converters["sqft"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_FEET, 1, 0);
            converters["mm2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_MILLIMETERS, 1, 0);
            converters["cm2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_CENTIMETERS, 1, 0);
            converters["dm2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_CENTIMETERS, 100, 0);
            converters["m2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_METERS, 1, 0);
            converters["km2"] = new RevitUnitConversion(DisplayUnitType.DUT_SQUARE_METERS, 1000000, 0);
            converters["mm^3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_MILLIMETERS, 1, 0);
            converters["cm^3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_CENTIMETERS, 1, 0);
            converters["dm^3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_CENTIMETERS, 1000, 0);
            converters["m^3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS, 1, 0);
            converters["km^3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS, 1000000000, 0);
            converters["cuin"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_INCHES, 1, 0);
            converters["cuft"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_FEET, 1, 0);
            converters["mm3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_MILLIMETERS, 1, 0);
            converters["cm3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_CENTIMETERS, 1, 0);
            converters["dm3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_CENTIMETERS, 1000, 0);
            converters["m3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS, 1, 0);
            converters["km3"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS, 1000000000, 0);
            converters["l"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS, 1, 0);
            converters["hl"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS, 100, 0);
            converters["kg"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 1, 0);
            converters["kg/1000"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 0.001, 0);
            converters["kg/100"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 0.01, 0);
            converters["kg/10"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 0.1, 0);
            converters["g"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 0.001, 0);
            converters["oz"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_MASS, 0.0283495, 0);
            converters["t"] = new RevitUnitConversion(DisplayUnitType.DUT_TONNES_MASS, 1, 0);
            converters["pound"] = new RevitUnitConversion(DisplayUnitType.DUT_POUNDS_MASS, 1, 0);
            converters["lbs"] = new RevitUnitConversion(DisplayUnitType.DUT_POUNDS_MASS, 1, 0);
            converters["lbs."] = new RevitUnitConversion(DisplayUnitType.DUT_POUNDS_MASS, 1, 0);
            converters["lb"] = new RevitUnitConversion(DisplayUnitType.DUT_POUNDS_MASS, 1, 0);
            converters["lb."] = new RevitUnitConversion(DisplayUnitType.DUT_POUNDS_MASS, 1, 0);
            converters["s"] = new RevitUnitConversion(DisplayUnitType.DUT_SECONDS, 1, 0);
            converters["min"] = new RevitUnitConversion(DisplayUnitType.DUT_MINUTES, 1, 0);
            converters["h"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 1, 0);
            converters["hrs"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 1, 0);
            converters["std"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 1, 0);
            // Days and weeks go through hours, so 2 days gives the internal value of 2 × 24 = 48
            // hours.
            converters["d"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 24, 0);
            converters["days"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 24, 0);
            converters["weeks"] = new RevitUnitConversion(DisplayUnitType.DUT_HOURS, 168, 0);
            converters["ms"] = new RevitUnitConversion(DisplayUnitType.DUT_MILLISECONDS, 1, 0);
            converters["ns"] = new RevitUnitConversion(DisplayUnitType.DUT_MILLISECONDS, 0.000001, 0);
            converters["c"] = new RevitUnitConversion(DisplayUnitType.DUT_CELSIUS, 1, 0);
            converters["f"] = new RevitUnitConversion(DisplayUnitType.DUT_FAHRENHEIT, 1, 0);
            converters["k"] = new RevitUnitConversion(DisplayUnitType.DUT_KELVIN, 1, 0);
            converters["celsius"] = new RevitUnitConversion(DisplayUnitType.DUT_CELSIUS, 1, 0);
            converters["kelvin"] = new RevitUnitConversion(DisplayUnitType.DUT_KELVIN, 1, 0);
            converters["n"] = new RevitUnitConversion(DisplayUnitType.DUT_NEWTONS, 1, 0);
            converters["kg*m/s^2"] = new RevitUnitConversion(DisplayUnitType.DUT_NEWTONS, 1, 0);
            converters["j"] = new RevitUnitConversion(DisplayUnitType.DUT_JOULES, 1, 0);
            converters["nm"] = new RevitUnitConversion(DisplayUnitType.DUT_NEWTON_METERS, 1, 0);
            converters["kcal"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOCALORIES, 1, 0);
            converters["ps"] = new RevitUnitConversion(DisplayUnitType.DUT_HORSEPOWER, 1, 0);
            converters["pa"] = new RevitUnitConversion(DisplayUnitType.DUT_PASCALS, 1, 0);
            converters["kpa"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOPASCALS, 1, 0);
            converters["n/m^2"] = new RevitUnitConversion(DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER, 1, 0);
            converters["kg/(m*s^2)"] = new RevitUnitConversion(DisplayUnitType.DUT_PASCALS, 1, 0);
            converters["bar"] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 1, 0);
            converters["mbar"] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 0.001, 0);
            converters["mws"] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 0.0980665, 0);
            // A key with spaces like this one is found only because ExtractUnitFromString joins
            // several trailing words before looking them up.
            converters["m w.c."] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 0.0980665, 0);
            converters["mmws"] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 0.0000980665, 0);
            converters["mm w.c."] = new RevitUnitConversion(DisplayUnitType.DUT_BARS, 0.0000980665, 0);
            converters["n/mm^2"] = new RevitUnitConversion(DisplayUnitType.DUT_PASCALS, 1000000, 0);
            converters["m/s"] = new RevitUnitConversion(DisplayUnitType.DUT_METERS_PER_SECOND, 1, 0);
            converters["km/h"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOMETERS_PER_HOUR, 1, 0);
            converters["m/sec"] = new RevitUnitConversion(DisplayUnitType.DUT_METERS_PER_SECOND, 1, 0);
            converters["m3/s"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, 1, 0);
            converters["l/s"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 1, 0);
            converters["m3/min"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, 60, 0);
            converters["hl/s"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 100, 0);
            // Per-minute and per-hour flows reuse litres per second, scaled by 1/60 or 1/3600. For
            // example, 120 l/min becomes the internal value of 120 × 1/60 = 2 l/s.
            converters["l/min"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 0.01666666666666666666666666666666, 0);
            converters["hl/min"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 1.66666666666666666666666666666667, 0);
            converters["m3/h"] = new RevitUnitConversion(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, 1, 0);
            converters["l/h"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 0.00027777777777777777777777777777778, 0);
            converters["hl/h"] = new RevitUnitConversion(DisplayUnitType.DUT_LITERS_PER_SECOND, 0.02777777777777777777777777777777778, 0);
            converters["rad"] = new RevitUnitConversion(DisplayUnitType.DUT_RADIANS, 1, 0);
            converters["°"] = new RevitUnitConversion(DisplayUnitType.DUT_DEGREES_AND_MINUTES, 1, 0);
            converters["grad"] = new RevitUnitConversion(DisplayUnitType.DUT_DEGREES_AND_MINUTES, 1, 0);
            converters["deg"] = new RevitUnitConversion(DisplayUnitType.DUT_DEGREES_AND_MINUTES, 1, 0);
            converters["1/s"] = new RevitUnitConversion(DisplayUnitType.DUT_CYCLES_PER_SECOND, 1, 0);
            converters["1/min"] = new RevitUnitConversion(DisplayUnitType.DUT_CYCLES_PER_SECOND, 0.016666666666666666666666666666667, 0);
            converters["u/min"] = new RevitUnitConversion(DisplayUnitType.DUT_CYCLES_PER_SECOND, 0.016666666666666666666666666666667, 0);
            converters["1/h"] = new RevitUnitConversion(DisplayUnitType.DUT_CYCLES_PER_SECOND, 0.00027777777777777777777777777777778, 0);
            converters["sec-1"] = new RevitUnitConversion(DisplayUnitType.DUT_CYCLES_PER_SECOND, 1, 0);
            converters["cp"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1, 0);
            converters["kg/m s"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1000, 0);
            converters["n s/m²"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1000, 0);
            converters["n s/m^2"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1000, 0);
            converters["10^-6kg/m s"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 0.001, 0);
            converters["cst"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1, 0);
            converters["m2/s"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1000000, 0);
            converters["mm2/s"] = new RevitUnitConversion(DisplayUnitType.DUT_CENTIPOISES, 1, 0);
            converters["a"] = new RevitUnitConversion(DisplayUnitType.DUT_AMPERES, 1, 0);
            converters["v"] = new RevitUnitConversion(DisplayUnitType.DUT_VOLTS, 1, 0);
            converters["va"] = new RevitUnitConversion(DisplayUnitType.DUT_WATTS, 1, 0);
            converters["w"] = new RevitUnitConversion(DisplayUnitType.DUT_WATTS, 1, 0);
            converters["kw"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOWATTS, 1, 0);
            converters["kg/m3"] = new RevitUnitConversion(DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER, 1, 0);
            converters["kg m3/a s3"] = new RevitUnitConversion(DisplayUnitType.DUT_OHM_METERS, 1, 0);
            converters["j/g c"] = new RevitUnitConversion(DisplayUnitType.DUT_JOULES_PER_GRAM_CELSIUS, 1, 0);
            converters["ng/pa s m2"] = new RevitUnitConversion(DisplayUnitType.DUT_NANOGRAMS_PER_PASCAL_SECOND_SQUARE_METER, 1, 0);
            converters["w/m k"] = new RevitUnitConversion(DisplayUnitType.DUT_WATTS_PER_METER_KELVIN, 1, 0);
            converters["1/c"] = new RevitUnitConversion(DisplayUnitType.DUT_INV_CELSIUS, 1, 0);
            converters["mpa"] = new RevitUnitConversion(DisplayUnitType.DUT_MEGAPASCALS, 1, 0);
            // Covers only a few length and mass symbols plus the empty symbol. Any other symbol,
            // such as km, in or t, falls back to Number in GetMatchingParameterType.
            parameterTypes = new Dictionary<string, string>();
            parameterTypes[""] = ParameterType.Number.ToString();
            parameterTypes["mm"] = ParameterType.Length.ToString();
            parameterTypes["cm"] = ParameterType.Length.ToString();
            parameterTypes["dm"] = ParameterType.Length.ToString();
            parameterTypes["m"] = ParameterType.Length.ToString();
            parameterTypes["inch"] = ParameterType.Length.ToString();
            parameterTypes["ft"] = ParameterType.Length.ToString();
            parameterTypes["g"] = ParameterType.Mass.ToString();
            parameterTypes["kg"] = ParameterType.Mass.ToString();
        }

        /// <summary>
        /// Holds ParameterType enum names as strings, keyed by lowercase symbol. It is assigned in
        /// the static constructor above and has no initializer, so its place after the constructor
        /// changes nothing.
        /// </summary>
        private static IDictionary<string, string> parameterTypes;

        /// <summary>
        /// Checks if the Revit convert understands units / if a units exists in a string representing
        /// a value with unit. 
        /// </summary>
        /// <param name="pStringValue">A string value (with unit)</param>
        /// <returns>Returns true if a unit is contained that the convert considers. False otherwise.</returns>
        public static bool HasUnitInString(string pStringValue)
        {
            // True only when a known symbol follows the first space, so "5 mm" gives true while
            // "5mm" gives false.
            return !RevitUnitUtils.ExtractUnitFromString(pStringValue).Equals(string.Empty);
        }

        /// <summary>
        /// Extracts the unit from a string (value with unit)
        /// </summary>
        public static string ExtractUnitFromString(string pStringValueWithUnits)
        {
            // Splitting on single spaces keeps empty entries where spaces repeat. The Trim below
            // removes the extra space these leave after joining, so "5  mm" still yields "mm". A
            // null argument throws here.
            string[] split = pStringValueWithUnits.Split(' ');

            // A string without a space has no unit part and falls through to the empty result.
            if (split.Length > 1)
            {
                // Starting at index 1 skips the value token and tries the longest suffix first, so
                // a multi-word symbol wins over its last word. For "5 m w.c.", the suffix "m w.c."
                // matches before "w.c." alone is tried.
                for (int i = 1; i < split.Length; i++)
                {
                    string unit = string.Join(" ", split, i, split.Length - i).Trim();
                    // The lookup is case-insensitive, but the unit is returned as written, so "3
                    // W/m K" returns "W/m K". Any caller that looks it up again must lowercase it,
                    // as the conversion methods here do.
                    if (RevitUnitUtils.converters.ContainsKey(unit.ToLowerInvariant()))
                    {
                        return unit;
                    }
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Extracts the value from a string (value with unit)
        /// </summary>
        public static string ExtractValueFromString(string pStringValueWithUnits)
        {
            // When a unit is found, only the text before the first space is returned, so "5 m
            // w.c." gives "5". When no unit is found, the whole input comes back unchanged,
            // including any unrecognised trailing text.
            if (!RevitUnitUtils.ExtractUnitFromString(pStringValueWithUnits).Equals(string.Empty))
            {
                return pStringValueWithUnits.Split(' ')[0];
            }
            else
            {
                return pStringValueWithUnits;
            }
        }

        /// <summary>
        /// Convert a value in a given unit (symbol) to a value in internal units
        /// </summary>
        public static double ConvertToInternalUnits(string pUnitSymbol, double value)
        {
            // An unknown symbol returns the value unchanged, so a misspelt unit passes through
            // without conversion instead of throwing. A null symbol throws on ToLowerInvariant.
            if (RevitUnitUtils.converters.ContainsKey(pUnitSymbol.ToLowerInvariant()))
            {
                RevitUnitConversion revitUnitConversion = converters[pUnitSymbol.ToLowerInvariant()];
                // Converts as though the value were in RevitUnitType, then multiplies by Factor
                // and adds Offset. For "km" and 2, this is the internal value of 2 m times 1000,
                // which equals that of 2000 m. Scaling after the conversion matches scaling before
                // it only for linear conversions; every temperature entry uses factor 1 and offset
                // 0, so none of them depends on this order.
                return UnitUtils.ConvertToInternalUnits(value, revitUnitConversion.RevitUnitType) * revitUnitConversion.Factor + revitUnitConversion.Offset;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Convert a double value to a given unit (symbol) from internal units
        /// </summary>
        public static double ConvertFromInternalUnits(string pUnitSymbol, double value)
        {
            // Uses the same lookup as ConvertToInternalUnits, so a round trip through both methods
            // with one symbol returns the original value, up to floating-point rounding.
            if (RevitUnitUtils.converters.ContainsKey(pUnitSymbol.ToLowerInvariant()))
            {
                RevitUnitConversion revitUnitConversion = converters[pUnitSymbol.ToLowerInvariant()];
                // Undoes ConvertToInternalUnits in reverse order: subtract Offset, convert out of
                // internal units into RevitUnitType, then divide by Factor. For "g", an internal
                // mass equal to 0.5 kg becomes 0.5 / 0.001 = 500.
                return UnitUtils.ConvertFromInternalUnits(value - revitUnitConversion.Offset, revitUnitConversion.RevitUnitType) / revitUnitConversion.Factor;
            }
            else
            {
                return value;
            }
        }
        
        /// <summary>
        /// Returns the parameter type matching a unit
        /// </summary>
        public static string GetMatchingParameterType(string pUnitSymbol)
        {
            // The symbol is lowercased before matching, so "KG" finds the Mass entry; a null
            // symbol throws.
            if (RevitUnitUtils.parameterTypes.ContainsKey(pUnitSymbol.ToLowerInvariant()))
            {
                return RevitUnitUtils.parameterTypes[pUnitSymbol.ToLowerInvariant()];
            }
            else
            {
                // A symbol outside the small table, even one the converters know, such as km or t,
                // is reported as Number.
                return ParameterType.Number.ToString();
            }
        }
    }
}
