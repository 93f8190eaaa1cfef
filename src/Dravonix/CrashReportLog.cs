/*
 * Writes each pending Unity CrashReport to its own file in the external log folder, named Crash
 * plus the report time as yyyyMMdd_HHmmss plus .log. SaveCrashReports logs each report, saves it,
 * and only then removes it from Unity's store, so a report whose write fails stays for a later
 * call. An exception on one report is logged and the loop moves on to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Dravonix.UI;
using Dravonix;

namespace Dravonix
{
    /// <summary>
    /// Save crash report with LogMan
    /// </summary>
    public static class CrashReportLog
    {
        public static void SaveCrashReport(CrashReport report)
        {
            // The invariant culture keeps the digits the same on any device locale; two reports in
            // the same second get one name, and StreamWriter overwrites the earlier file.
            string file = Path.Combine(AppConfig.path.ExternalLogFolder, "Crash" + report.time.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture) + ".log");
            FileUtils.CreateParentDirectoryIfNeed(file);
            using (StreamWriter sw = new StreamWriter(file))
            {
                sw.Write(report.text);
            }
        }

        public static void SaveCrashReports()
        {
            using (new OProfiler("Save crash report"))
            {
                CrashReport[] reports = CrashReport.reports;
                if (reports != null && reports.Length > 0)
                {
                    foreach (var report in reports)
                    {
                        try
                        {
                            LogMan.Log("Save Crash report at " + report.time + ": " + report.text);
                            SaveCrashReport(report);
                            report.Remove();
                        }
                        catch (Exception e)
                        {
                            LogMan.Log("Cannot save crash report: " + e.Message + "\n" + e.StackTrace);
                        }
                    }
                }
            }
        }
    }
}
