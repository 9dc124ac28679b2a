namespace Rentadex.BelriTia.Revit
{
    //Class with conversion helper
    using System;
    using Autodesk.Revit.DB;

    public static class RevitMarshalUtils
    {
        public static double DegToRad(double deg)
        {
            double ret = deg * (Math.PI / 180);
            return ret;
        }

        public static double RadToDeg(double rad)
        {
            double ret = rad * (180 / Math.PI);
            return ret;
        }
    }
}
