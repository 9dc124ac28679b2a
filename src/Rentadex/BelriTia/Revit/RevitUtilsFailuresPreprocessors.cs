using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public class RevitConnectorUtilsFailuresPreprocessor : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
        {
            accessor.DeleteAllWarnings();

            return accessor.GetFailureMessages().Count <= 0 ? FailureProcessingResult.Continue : FailureProcessingResult.ProceedWithRollBack;
        }
    }

    public class RevitMaterialUtilsFailuresPreprocessor : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
        {
            accessor.DeleteAllWarnings();

            return accessor.GetFailureMessages().Count <= 0 ? FailureProcessingResult.Continue : FailureProcessingResult.ProceedWithRollBack;
        }
    }

    public class RevitParameterUtilsFailuresPreprocessor : IFailuresPreprocessor
    {
        public FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
        {
            accessor.DeleteAllWarnings();

            return accessor.GetFailureMessages().Count <= 0 ? FailureProcessingResult.Continue : FailureProcessingResult.ProceedWithRollBack;
        }
    }
}
