using System;
using System.Collections.Generic;
using System.IO;

namespace Rentadex.BelriTia.Revit
{
    public partial class RevitPluginNet
    {
        public String GetGlobalOption(String section, String key)
        {
            foreach (var entry in ReadGlobalOptions(section))
            {
                if (String.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Value;
                }
            }
            return "";
        }

        public List<String> GetGlobalOptionKeys(String section, String prefix)
        {
            List<String> keys = new List<String>();
            foreach (var entry in ReadGlobalOptions(section))
            {
                if (entry.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    keys.Add(entry.Key);
                }
            }
            return keys;
        }

        // Entries of one section of BelriTia.ini beside the add-in assembly, in file order
        private static List<KeyValuePair<String, String>> ReadGlobalOptions(String section)
        {
            List<KeyValuePair<String, String>> entries = new List<KeyValuePair<String, String>>();
            String iniPath = Path.Combine(Path.GetDirectoryName(typeof(RevitPluginNet).Assembly.Location), "BelriTia.ini");
            if (!File.Exists(iniPath))
            {
                return entries;
            }

            bool inSection = false;
            foreach (String fileLine in File.ReadAllLines(iniPath))
            {
                String line = fileLine.Trim();
                int separator = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = String.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && !line.StartsWith(";") && separator > 0)
                {
                    entries.Add(new KeyValuePair<String, String>(line.Substring(0, separator).Trim(), line.Substring(separator + 1).Trim()));
                }
            }
            return entries;
        }
    }
}
