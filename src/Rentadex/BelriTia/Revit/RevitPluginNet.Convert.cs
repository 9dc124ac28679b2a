using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Autodesk.Revit.DB;

namespace Rentadex.BelriTia.Revit
{
    public partial class RevitPluginNet
    {
        internal void FamilyTypeConvert(String targetDirectory, String targetFormat, Document document, FamilyType familyType, IDictionary<String, String[]> results, IDictionary<String, String> options)
        {
            this.ActivateFamilyType(document, familyType);

            String typePath = Path.Combine(targetDirectory, Regex.Replace(familyType.Name, "[^0-9a-zA-Z.]", "_").ToLowerInvariant());
            List<String> written = new List<String>();
            int lod = Int32.Parse(options["Lod"]);
            for (int level = 0; level < 3; level++)
            {
                if ((lod & (1 << level)) == 0)
                {
                    continue;
                }
                IDictionary<String, String> levelOptions = new Dictionary<String, String>(options);
                levelOptions["Lod"] = level.ToString();
                String satFile = typePath + "_" + level + ".sat";
                String csvFile = typePath + "_" + level + ".csv";
                if (this.FamilyToSatConvert(document, satFile, levelOptions) != 0)
                {
                    written.Add(satFile);
                }
                if (this.FamilyToCsvConvert(document, csvFile, levelOptions) != 0)
                {
                    written.Add(csvFile);
                }
            }
            results[typePath] = written.ToArray();
        }
    }
}
