/*
 * Base for model construction plugins that writes a built-in Revit parameter from strings and
 * forwards named callbacks to the plugin singleton. SetBuiltInParameterValue finds the parameter
 * by enum name and the value type by type name, then converts the text. It sets the value inside
 * its own transaction, which reports failures to this object as preprocessor; an exception after
 * the start rolls back.
 */
using System;
using System.Windows;
using System.Runtime.ExceptionServices; // http://msdn.microsoft.com/en-us/library/system.runtime.exceptionservices.handleprocesscorruptedstateexceptionsattribute.aspx
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Globalization;

namespace Rentadex.BelriTia.Revit
{
	/// <summary>
	/// Abstract base class for Model Construction Plugins
	/// </summary>
	public abstract class StaticModelBuilder : RevitMetaComModelNet
	{

		/// <summary>
		/// Initializes a new instance of the StaticModelBuilder class.
		/// </summary>
		/// <param name="addin">Add-in</param>
		/// <param name="classKey">Key of the registered meta class</param>
		public StaticModelBuilder(RevitPluginNet addin, string classKey) :
			base(addin, classKey)
		{
		}
		
		public void SetBuiltInParameterValue(Element owner, string parameterKey, string parameterValueTypeName, string parameterValueString)
		{
			Transaction transaction = new Transaction(owner.Document);
			transaction.SetName("AdjustConnector");
			FailureHandlingOptions failOptions = transaction.GetFailureHandlingOptions();
			failOptions.SetFailuresPreprocessor(this);
			transaction.SetFailureHandlingOptions(failOptions);
			
			BuiltInParameter builtInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), parameterKey);
			var parameter = owner.get_Parameter(builtInParameter);
			// Falls back to the assembly defining BuiltInParameter so that Revit API types resolve
			// by full name.
			Type type = Type.GetType(parameterValueTypeName) ?? typeof(BuiltInParameter).Assembly.GetType(parameterValueTypeName);

			// A missing or read-only parameter is skipped without starting the transaction.
			if (parameter != null && !parameter.IsReadOnly)
			{
				try
				{

					transaction.Start();

					if (type.IsEnum)
					{
						// Enum values are stored as their integer value.
						int ival = Convert.ToInt32(Enum.Parse(type, parameterValueString));
						parameter.Set(ival);
					}
					else if (type == typeof(double))
					{
						double value = double.Parse(parameterValueString, CultureInfo.InvariantCulture);
						if (parameter.Definition.UnitType == UnitType.UT_Length)
						{
							// Millimetres to feet: 304.8 / 12 / 25.4 = 1.0.
							value = value / 12.0 / 25.4;
						}
						else if (parameter.Definition.UnitType == UnitType.UT_Angle)
						{
							// Degrees to radians: 90 / 180 * π ≈ 1.5708.
							value = value / 180.0 * Math.PI;
						}
						parameter.Set(value);
					}
					else if (type == typeof(string))
					{
						parameter.Set(parameterValueString);
					}
					else if (type == typeof(bool))
					{
						bool val = bool.Parse(parameterValueString);
						// Booleans are stored as the integers 1 or 0.
						parameter.Set(val ? 1 : 0);
					}
					else if (type == typeof(int))
					{
						int val = int.Parse(parameterValueString, CultureInfo.InvariantCulture);
						parameter.Set(val);
					}

					// A type matching no branch still commits, leaving the parameter unchanged.
					transaction.Commit();
				}
				catch (Exception)
				{
					transaction.RollBack();
				}
			}
		}

		public unsafe int ExecuteCallback(string name, m3dDocumentC* mDocument, Document rDocument)
		{
			// Uses the plugin singleton rather than the add-in given to the constructor.
			return RevitPluginNet.Instance().ExecuteCallback(name, mDocument, rDocument);
		}
		
	}
}
