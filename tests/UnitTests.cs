/*
 * Tests RevitUnitUtils: splitting a value from its unit text, and converting with each unit's
 * factor to and from Revit's internal units, including the offset for Celsius.
 */
using Rentadex.BelriTia.Revit;
using Xunit;

public class UnitTests
{
    [Fact]
    public void KnownUnit_IsExtractedAndConvertedWithItsFactorBothWays()
    {
        // 1 N/mm^2 = 1e6 Pa; Revit stores pressure in kg/(ft*s^2): 1 Pa = 0.3048
        Assert.Equal("N/mm^2", RevitUnitUtils.ExtractUnitFromString("2 N/mm^2"));
        Assert.Equal("2", RevitUnitUtils.ExtractValueFromString("2 N/mm^2"));
        double internalValue = RevitUnitUtils.ConvertToInternalUnits("N/mm^2", 2);
        Assert.Equal(609600, internalValue, 6);
        Assert.Equal(2, RevitUnitUtils.ConvertFromInternalUnits("N/mm^2", internalValue), 9);
    }

    [Fact]
    public void UnitsWithSpacesOrCapitals_AreFoundInTheTable()
    {
        // "kg/m s" is a viscosity, not seconds: 2 kg/(m*s) = 2000 cP = 2 * 0.3048 kg/(ft*s)
        Assert.Equal("kg/m s", RevitUnitUtils.ExtractUnitFromString("2 kg/m s"));
        Assert.Equal("2", RevitUnitUtils.ExtractValueFromString("2 kg/m s"));
        Assert.Equal("m w.c.", RevitUnitUtils.ExtractUnitFromString("0.5 m w.c."));
        Assert.Equal(2 * 0.3048, RevitUnitUtils.ConvertToInternalUnits("kg/m s", 2), 9);
        // 60 revolutions per minute is one revolution per second.
        Assert.Equal(1, RevitUnitUtils.ConvertToInternalUnits("U/min", 60), 9);
        Assert.Equal(0.3048, RevitUnitUtils.ConvertToInternalUnits("kg/(m*s^2)", 1), 9);
    }

    [Fact]
    public void UnknownUnit_LeavesTextAndValueAsTheyAre()
    {
        // With an unknown unit the whole text stays the value, and the number passes through
        // unconverted.
        Assert.False(RevitUnitUtils.HasUnitInString("5 furlong"));
        Assert.Equal("5 furlong", RevitUnitUtils.ExtractValueFromString("5 furlong"));
        Assert.Equal(5, RevitUnitUtils.ConvertToInternalUnits("furlong", 5));
    }

    [Fact]
    public void Celsius_IsShiftedToKelvinAndBack()
    {
        // 20 °C shifts to 20 + 273.15 = 293.15, and the name celsius converts back the same way.
        Assert.Equal(293.15, RevitUnitUtils.ConvertToInternalUnits("C", 20), 9);
        Assert.Equal(20, RevitUnitUtils.ConvertFromInternalUnits("celsius", 293.15), 9);
    }
}
