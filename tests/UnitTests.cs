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
    public void UnknownUnit_LeavesTextAndValueAsTheyAre()
    {
        Assert.False(RevitUnitUtils.HasUnitInString("5 furlong"));
        Assert.Equal("5 furlong", RevitUnitUtils.ExtractValueFromString("5 furlong"));
        Assert.Equal(5, RevitUnitUtils.ConvertToInternalUnits("furlong", 5));
    }

    [Fact]
    public void Celsius_IsShiftedToKelvinAndBack()
    {
        Assert.Equal(293.15, RevitUnitUtils.ConvertToInternalUnits("C", 20), 9);
        Assert.Equal(20, RevitUnitUtils.ConvertFromInternalUnits("celsius", 293.15), 9);
    }
}
