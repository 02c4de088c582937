/*
 * Adds file extensions to a FileListCompiler, grouped by name. AddStandardExtensions puts csv,
 * tsv, psv and tab under the product name and txt and log under "Text Files". AddSettingExtensions
 * takes the extensions of the data profiles and puts each one under its profile's display name and
 * also under an "All <product>" group, which it then moves to the top. Both methods look up the
 * environment service from the current application instance to get the product name.
 */
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.FileCollection;
using System;
using System.Collections.Generic;

namespace DataEdit.WPFGUI.Helper
    {
    public static class FileListCompilerHelper
        {
        public static void AddStandardExtensions(this FileListCompiler flcTarget)
            {
            IAppEnvironmentService appEnvironment = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
            // The set is filled once, before any adds, and ignores case, so an existing "CSV"
            // entry stops "csv" from being added again.
            HashSet<string> hashset = new HashSet<string>(flcTarget.ListEntensions(), StringComparer.OrdinalIgnoreCase);
            if (!hashset.Contains("csv"))
                flcTarget.Add(appEnvironment.ProductName, false).Add("csv");
            if (!hashset.Contains("tsv"))
                flcTarget.Add(appEnvironment.ProductName, false).Add("tsv");
            if (!hashset.Contains("psv"))
                flcTarget.Add(appEnvironment.ProductName, false).Add("psv");
            if (!hashset.Contains("tab"))
                flcTarget.Add(appEnvironment.ProductName, false).Add("tab");
            if (!hashset.Contains("txt"))
                flcTarget.Add("Text Files", false).Add("txt");
            if (!hashset.Contains("log"))
                flcTarget.Add("Text Files", false).Add("log");
            }

        public static void AddSettingExtensions(this FileListCompiler flcTarget, DataProfileCollection separatorFormats)
            {
            IAppEnvironmentService appEnvironment = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
            string strAll = "All " + appEnvironment.ProductName;
            // Every extension of each profile goes into two groups: the profile's own group and
            // the shared "All" group.
            foreach (DataProfile formatI in DataProfileHelper.GetAllExtensionProfiles(separatorFormats, false))
                {
                foreach (string strJ in formatI.GetExtensions())
                    {
                    flcTarget.Add(formatI.DisplayNameFile, false).Add(strJ);
                    flcTarget.Add(strAll, true).Add(strJ);
                    }
                }
            // The "All" group is moved only after every extension has been added to it.
            flcTarget.MoveTop(strAll);
            }
        }
    }
