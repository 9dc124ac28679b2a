/*
 * Converts angles between degrees and radians by plain multiplication.
 */
namespace Rentadex.BelriTia.Revit
{
    //Class with conversion helper
    using System;
    using Autodesk.Revit.DB;

    public static class RevitMarshalUtils
    {
        /// <summary>
        /// For example, 90 degrees gives 90 * (π / 180), about 1.5708 radians.
        /// </summary>
        public static double DegToRad(double deg)
        {
            return deg * (Math.PI / 180);
        }

        public static double RadToDeg(double rad)
        {
            return rad * (180 / Math.PI);
        }
    }
}
