using System;

namespace Rentadex.BelriTia.Revit
{
    /// <summary>
    /// The generic container class for all meta-data from customizable structured sources in Revit.
    /// </summary>
    /// <remarks>
    /// This class is a generic container for all meta-data Revit always defines for each variable
    /// e.g. Name, Value, and other possible descriptions.
    /// </remarks>
    public class RevitMetaAttribute
    {
        /// ATTRIBUTES
        /// <summary>
        /// the name of the variable as defined in the config file
        /// </summary>
        public String Name;
        /// <summary>
        /// the description which is set 
        /// </summary>
        public String Description;
        /// <summary>
        /// the value of the variable for the current document / loaded GBXML file etc.
        /// </summary>
        public String Value;
        /// <summary>
        /// OPTIONAL. defines groups of variables for organization purposes or UI representation
        /// </summary>
        public String Group;

        /// <summary>
        /// a Revit specific string marking the variable with the analyzed type i.e. length, static
        /// </summary>
        public String ParameterType;

        /// <summary>
        /// the storage type of the variable can be one of none, integer, double, or string
        /// </summary>
        public String StorageType;

        /// <summary>
        /// the unit code for the variables value. The unit can be converted with the provided GetUnitSymbol method
        /// </summary>
        public String Units;
    }

    /// <summary>
    /// Like RevitMetaAttribute, this is a plain container of public string fields with no
    /// validation, and any field may be null. A shared parameter is identified here by its GUID
    /// string and the file it comes from, not by a name.
    /// </summary>
    public class RevitSharedAttribute
    {
        /// ATTRIBUTES
        /// <summary>
        /// The GUID for the raw parameter. This is a unique Id the parameter is registered with.
        /// </summary>
        public String Guid;
        /// <summary>
        /// the value of the shared parameter
        /// </summary>
        public String Value;
        /// <summary>
        /// the unit code for the variables value. The unit can be converted with the provided GetUnitSymbol method
        /// </summary>
        public String Units;
        /// <summary>
        /// the source file name of the shared parameter.
        /// </summary>
        public String Source;
    }
}
