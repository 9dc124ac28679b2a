// Stand-in for the host program's API (not the real thing): units, their conversion and formatting.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    public enum UnitType
    {
        UT_Undefined = -2, UT_Custom = -1, UT_Length = 0, UT_Area, UT_Volume, UT_Angle, UT_Number, UT_Mass, UT_Force,
        UT_HVAC_Airflow, UT_HVAC_Pressure, UT_HVAC_Temperature, UT_HVAC_Velocity, UT_Piping_Flow, UT_Electrical_Current, UT_Electrical_Potential, UT_Electrical_Power
    }

    public enum ParameterType
    {
        Invalid = 0, Text, Integer, Number, Length, Area, Volume, Angle, URL, Material, YesNo, Force, Mass, MultilineText,
        HVACAirflow, HVACPressure, HVACTemperature, HVACVelocity, PipingFlow, PipeSize, DuctSize, ElectricalCurrent, ElectricalPotential, ElectricalPower, FamilyType, Image
    }

    public enum UnitSymbolType { UST_NONE = -1, UST_MM = 0, UST_INCH_DOUBLE_QUOTE }

    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2, DUT_GENERAL = -1,
        DUT_METERS = 0, DUT_CENTIMETERS, DUT_MILLIMETERS, DUT_DECIMETERS, DUT_DECIMAL_FEET, DUT_FEET_FRACTIONAL_INCHES, DUT_FRACTIONAL_INCHES, DUT_DECIMAL_INCHES,
        DUT_SQUARE_FEET, DUT_SQUARE_INCHES, DUT_SQUARE_METERS, DUT_SQUARE_CENTIMETERS, DUT_SQUARE_MILLIMETERS,
        DUT_CUBIC_FEET, DUT_CUBIC_INCHES, DUT_CUBIC_METERS, DUT_CUBIC_CENTIMETERS, DUT_CUBIC_MILLIMETERS, DUT_LITERS,
        DUT_DECIMAL_DEGREES, DUT_DEGREES_AND_MINUTES, DUT_RADIANS,
        DUT_KILOGRAMS_MASS, DUT_TONNES_MASS, DUT_POUNDS_MASS, DUT_SECONDS, DUT_MINUTES, DUT_HOURS, DUT_MILLISECONDS,
        DUT_CELSIUS, DUT_FAHRENHEIT, DUT_KELVIN, DUT_INV_CELSIUS,
        DUT_NEWTONS, DUT_JOULES, DUT_NEWTON_METERS, DUT_KILOCALORIES, DUT_HORSEPOWER, DUT_WATTS, DUT_KILOWATTS,
        DUT_PASCALS, DUT_KILOPASCALS, DUT_MEGAPASCALS, DUT_BARS, DUT_NEWTONS_PER_SQUARE_METER,
        DUT_METERS_PER_SECOND, DUT_KILOMETERS_PER_HOUR, DUT_CUBIC_METERS_PER_SECOND, DUT_LITERS_PER_SECOND, DUT_CUBIC_METERS_PER_HOUR,
        DUT_CYCLES_PER_SECOND, DUT_CENTIPOISES, DUT_AMPERES, DUT_VOLTS, DUT_KILOGRAMS_PER_CUBIC_METER, DUT_OHM_METERS,
        DUT_JOULES_PER_GRAM_CELSIUS, DUT_NANOGRAMS_PER_PASCAL_SECOND_SQUARE_METER, DUT_WATTS_PER_METER_KELVIN
    }

    public static class UnitUtils
    {
        // Internal units: foot, square and cubic foot, radian, kilogram, second, kelvin, ampere;
        // derived units are made of these (force kg·ft/s², pressure kg/(ft·s²), power kg·ft²/s³ ...).
        const double M = 1 / 0.3048, M2 = M * M, M3 = M2 * M;

        internal struct Unit
        {
            public double Factor, Offset;
            public string Symbol;
        }

        internal static readonly Dictionary<DisplayUnitType, Unit> Table = new Dictionary<DisplayUnitType, Unit>();

        static void D(DisplayUnitType t, double factor, string symbol, double offset = 0) => Table[t] = new Unit { Factor = factor, Offset = offset, Symbol = symbol };

        static UnitUtils()
        {
            D(DisplayUnitType.DUT_GENERAL, 1, "");
            D(DisplayUnitType.DUT_METERS, M, "m"); D(DisplayUnitType.DUT_CENTIMETERS, M / 100, "cm");
            D(DisplayUnitType.DUT_MILLIMETERS, M / 1000, "mm"); D(DisplayUnitType.DUT_DECIMETERS, M / 10, "dm");
            // Feet with fractional inches is only a factor and a foot symbol here, so Format
            // prints a plain decimal such as 5.5 followed by ', where the host writes feet and
            // inches such as 5' 6".
            D(DisplayUnitType.DUT_DECIMAL_FEET, 1, "'"); D(DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES, 1, "'");
            D(DisplayUnitType.DUT_FRACTIONAL_INCHES, 1.0 / 12, "\""); D(DisplayUnitType.DUT_DECIMAL_INCHES, 1.0 / 12, "\"");
            D(DisplayUnitType.DUT_SQUARE_FEET, 1, "ft²"); D(DisplayUnitType.DUT_SQUARE_INCHES, 1.0 / 144, "in²");
            D(DisplayUnitType.DUT_SQUARE_METERS, M2, "m²"); D(DisplayUnitType.DUT_SQUARE_CENTIMETERS, M2 / 1e4, "cm²");
            D(DisplayUnitType.DUT_SQUARE_MILLIMETERS, M2 / 1e6, "mm²");
            D(DisplayUnitType.DUT_CUBIC_FEET, 1, "ft³"); D(DisplayUnitType.DUT_CUBIC_INCHES, 1.0 / 1728, "in³");
            D(DisplayUnitType.DUT_CUBIC_METERS, M3, "m³"); D(DisplayUnitType.DUT_CUBIC_CENTIMETERS, M3 / 1e6, "cm³");
            D(DisplayUnitType.DUT_CUBIC_MILLIMETERS, M3 / 1e9, "mm³"); D(DisplayUnitType.DUT_LITERS, M3 / 1e3, "L");
            // Degrees and minutes are formatted as plain decimal degrees here; the host writes the
            // minutes separately.
            D(DisplayUnitType.DUT_DECIMAL_DEGREES, Math.PI / 180, "°"); D(DisplayUnitType.DUT_DEGREES_AND_MINUTES, Math.PI / 180, "°");
            D(DisplayUnitType.DUT_RADIANS, 1, "rad");
            D(DisplayUnitType.DUT_KILOGRAMS_MASS, 1, "kg"); D(DisplayUnitType.DUT_TONNES_MASS, 1000, "t");
            D(DisplayUnitType.DUT_POUNDS_MASS, 0.45359237, "lb");
            D(DisplayUnitType.DUT_SECONDS, 1, "s"); D(DisplayUnitType.DUT_MINUTES, 60, "min");
            D(DisplayUnitType.DUT_HOURS, 3600, "h"); D(DisplayUnitType.DUT_MILLISECONDS, 0.001, "ms");
            D(DisplayUnitType.DUT_CELSIUS, 1, "°C", 273.15); D(DisplayUnitType.DUT_FAHRENHEIT, 5.0 / 9, "°F", 273.15 - 32 * 5.0 / 9);
            D(DisplayUnitType.DUT_KELVIN, 1, "K"); D(DisplayUnitType.DUT_INV_CELSIUS, 1, "1/°C");
            D(DisplayUnitType.DUT_NEWTONS, M, "N"); D(DisplayUnitType.DUT_JOULES, M2, "J");
            D(DisplayUnitType.DUT_NEWTON_METERS, M2, "N-m"); D(DisplayUnitType.DUT_KILOCALORIES, 4186.8 * M2, "kcal");
            D(DisplayUnitType.DUT_HORSEPOWER, 745.69987158227022 * M2, "hp"); D(DisplayUnitType.DUT_WATTS, M2, "W");
            D(DisplayUnitType.DUT_KILOWATTS, 1000 * M2, "kW");
            D(DisplayUnitType.DUT_PASCALS, 1 / M, "Pa"); D(DisplayUnitType.DUT_KILOPASCALS, 1e3 / M, "kPa");
            D(DisplayUnitType.DUT_MEGAPASCALS, 1e6 / M, "MPa"); D(DisplayUnitType.DUT_BARS, 1e5 / M, "bar");
            D(DisplayUnitType.DUT_NEWTONS_PER_SQUARE_METER, 1 / M, "N/m²");
            D(DisplayUnitType.DUT_METERS_PER_SECOND, M, "m/s"); D(DisplayUnitType.DUT_KILOMETERS_PER_HOUR, M / 3.6, "km/h");
            D(DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND, M3, "m³/s"); D(DisplayUnitType.DUT_LITERS_PER_SECOND, M3 / 1e3, "L/s");
            D(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, M3 / 3600, "m³/h");
            D(DisplayUnitType.DUT_CYCLES_PER_SECOND, 1, "Hz"); D(DisplayUnitType.DUT_CENTIPOISES, 1e-3 / M, "cP");
            D(DisplayUnitType.DUT_AMPERES, 1, "A"); D(DisplayUnitType.DUT_VOLTS, M2, "V");
            D(DisplayUnitType.DUT_KILOGRAMS_PER_CUBIC_METER, 1 / M3, "kg/m³"); D(DisplayUnitType.DUT_OHM_METERS, M3, "Ω-m");
            D(DisplayUnitType.DUT_JOULES_PER_GRAM_CELSIUS, 1e3 * M2, "J/(g·°C)");
            D(DisplayUnitType.DUT_NANOGRAMS_PER_PASCAL_SECOND_SQUARE_METER, 1e-12 / M, "ng/(Pa·s·m²)");
            D(DisplayUnitType.DUT_WATTS_PER_METER_KELVIN, M, "W/(m·K)");
        }

        internal static Unit Get(DisplayUnitType t)
        {
            Unit u;
            if (!Table.TryGetValue(t, out u)) throw new ArgumentException("Invalid display unit type: " + t);
            return u;
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            Unit u = Get(displayUnit);
            return value * u.Factor + u.Offset;
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            Unit u = Get(displayUnit);
            return (value - u.Offset) / u.Factor;
        }

        internal static readonly Dictionary<ParameterType, UnitType> UnitTypes = new Dictionary<ParameterType, UnitType>
        {
            { ParameterType.Number, UnitType.UT_Number }, { ParameterType.Length, UnitType.UT_Length }, { ParameterType.PipeSize, UnitType.UT_Length },
            { ParameterType.DuctSize, UnitType.UT_Length }, { ParameterType.Area, UnitType.UT_Area }, { ParameterType.Volume, UnitType.UT_Volume },
            { ParameterType.Angle, UnitType.UT_Angle }, { ParameterType.Mass, UnitType.UT_Mass }, { ParameterType.Force, UnitType.UT_Force },
            { ParameterType.HVACAirflow, UnitType.UT_HVAC_Airflow }, { ParameterType.HVACPressure, UnitType.UT_HVAC_Pressure }, { ParameterType.HVACTemperature, UnitType.UT_HVAC_Temperature },
            { ParameterType.HVACVelocity, UnitType.UT_HVAC_Velocity }, { ParameterType.PipingFlow, UnitType.UT_Piping_Flow },
            { ParameterType.ElectricalCurrent, UnitType.UT_Electrical_Current }, { ParameterType.ElectricalPotential, UnitType.UT_Electrical_Potential },
            { ParameterType.ElectricalPower, UnitType.UT_Electrical_Power }
        };

        internal static UnitType UnitTypeOf(ParameterType t) => UnitTypes.TryGetValue(t, out UnitType u) ? u : UnitType.UT_Undefined;

        internal static StorageType StorageTypeOf(ParameterType t)
        {
            switch (t)
            {
                case ParameterType.Text: case ParameterType.URL: case ParameterType.MultilineText: return StorageType.String;
                case ParameterType.Integer: case ParameterType.YesNo: return StorageType.Integer;
                case ParameterType.Material: case ParameterType.FamilyType: case ParameterType.Image: return StorageType.ElementId;
                case ParameterType.Invalid: return StorageType.None;
                default: return StorageType.Double;
            }
        }
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits) { DisplayUnits = displayUnits; }
        public DisplayUnitType DisplayUnits { get; set; }
        public UnitSymbolType UnitSymbol { get; set; } = UnitSymbolType.UST_NONE;
        public double Accuracy { get; set; } = 0.01;
    }

    public class FormatValueOptions
    {
        public bool AppendUnitSymbol { get; set; }
    }

    /// <summary>A document's display units: metric by default (mm, m², m³, degrees ...).</summary>
    public class Units
    {
        readonly Dictionary<UnitType, FormatOptions> m_options = new Dictionary<UnitType, FormatOptions>();

        static readonly Dictionary<UnitType, DisplayUnitType> s_defaults = new Dictionary<UnitType, DisplayUnitType>
        {
            { UnitType.UT_Length, DisplayUnitType.DUT_MILLIMETERS }, { UnitType.UT_Area, DisplayUnitType.DUT_SQUARE_METERS },
            { UnitType.UT_Volume, DisplayUnitType.DUT_CUBIC_METERS }, { UnitType.UT_Angle, DisplayUnitType.DUT_DECIMAL_DEGREES },
            { UnitType.UT_Number, DisplayUnitType.DUT_GENERAL }, { UnitType.UT_Mass, DisplayUnitType.DUT_KILOGRAMS_MASS },
            { UnitType.UT_Force, DisplayUnitType.DUT_NEWTONS }, { UnitType.UT_HVAC_Airflow, DisplayUnitType.DUT_LITERS_PER_SECOND }, { UnitType.UT_HVAC_Pressure, DisplayUnitType.DUT_PASCALS },
            { UnitType.UT_HVAC_Temperature, DisplayUnitType.DUT_CELSIUS }, { UnitType.UT_HVAC_Velocity, DisplayUnitType.DUT_METERS_PER_SECOND },
            { UnitType.UT_Piping_Flow, DisplayUnitType.DUT_LITERS_PER_SECOND }, { UnitType.UT_Electrical_Current, DisplayUnitType.DUT_AMPERES },
            { UnitType.UT_Electrical_Potential, DisplayUnitType.DUT_VOLTS }, { UnitType.UT_Electrical_Power, DisplayUnitType.DUT_WATTS }
        };

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            FormatOptions o;
            if (!m_options.TryGetValue(unitType, out o))
            {
                DisplayUnitType d;
                if (!s_defaults.TryGetValue(unitType, out d)) throw new ArgumentException("Unit type has no display units: " + unitType);
                o = m_options[unitType] = new FormatOptions(d);
            }
            return new FormatOptions(o.DisplayUnits) { UnitSymbol = o.UnitSymbol, Accuracy = o.Accuracy };
        }

        /// <summary>
        /// Any options are stored here, whatever their display units; the host throws an
        /// ArgumentException when the display units do not suit the unit type.
        /// </summary>
        public void SetFormatOptions(UnitType unitType, FormatOptions options) => m_options[unitType] = options;

        internal Units Copy()
        {
            Units copy = new Units();
            foreach (var o in m_options) copy.m_options[o.Key] = o.Value;
            return copy;
        }
    }

    public static class UnitFormatUtils
    {
        /// <summary>
        /// forEditing and the options' UnitSymbol are never read here, and the number always uses
        /// the invariant culture with a period; the host takes them into account, along with the
        /// project's decimal symbol and digit grouping.
        /// </summary>
        public static string Format(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing, FormatValueOptions options)
        {
            FormatOptions f = units.GetFormatOptions(unitType);
            double v = UnitUtils.ConvertFromInternalUnits(value, f.DisplayUnits);
            if (!maxAccuracy && f.Accuracy > 0) v = Math.Round(v / f.Accuracy) * f.Accuracy;
            string s = Math.Round(v, 12).ToString(CultureInfo.InvariantCulture);
            string symbol = UnitUtils.Get(f.DisplayUnits).Symbol;
            return options != null && options.AppendUnitSymbol && symbol != "" ? s + " " + symbol : s;
        }

        /// <summary>Reads "number" or "number symbol" (any known unit symbol of the table) into internal units.</summary>
        public static bool TryParse(Units units, UnitType unitType, string stringToParse, out double value)
        {
            value = 0;
            // Only a number, optionally followed after a space by one unit symbol, is read here;
            // the host also reads forms such as feet and inches written as 5' 6".
            string[] parts = (stringToParse ?? "").Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            double v;
            if (parts.Length == 0 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return false;
            DisplayUnitType d = units.GetFormatOptions(unitType).DisplayUnits;
            if (parts.Length == 2)
            {
                bool found = false;
                foreach (var e in UnitUtils.Table)
                    if (e.Value.Symbol == parts[1].Trim() && Kind(e.Key) == Kind(d))
                    { d = e.Key; found = true; break; }
                if (!found) return false;
            }
            value = UnitUtils.ConvertToInternalUnits(v, d);
            return true;
        }

        static readonly DisplayUnitType[] s_kindEnds = { DisplayUnitType.DUT_DECIMAL_INCHES, DisplayUnitType.DUT_SQUARE_MILLIMETERS, DisplayUnitType.DUT_LITERS,
            DisplayUnitType.DUT_RADIANS, DisplayUnitType.DUT_POUNDS_MASS, DisplayUnitType.DUT_MILLISECONDS, DisplayUnitType.DUT_KELVIN };

        // units of one kind (length, area, volume, angle, mass, time, temperature) stand next to each other in the enum
        static int Kind(DisplayUnitType t)
        {
            for (int i = 0; i < s_kindEnds.Length; i++) if (t <= s_kindEnds[i]) return i;
            return 100 + (int)t;
        }
    }
}
