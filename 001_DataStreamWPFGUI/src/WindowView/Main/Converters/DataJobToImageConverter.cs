/*
 * Turns a job rule object into the icon image for a WPF binding. The rule's exact runtime type is
 * looked up in a resource-key table that is built on first use, and the key is then resolved
 * through the application resources. Values that are not rules give null, and so do rule types
 * missing from the table. The converter only works one way, from rule to image.
 */
using DataStream.Engine.Job.CleanerManagement;
using DataStream.Engine.Job.Interface;
using DataStream.Engine.Job.Rules;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputFormat.Formatters;
using DataStream.Engine.Job.Rules.OutputLogger.Loggers;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataStream.WPFGUI.WindowView.Main.Converters
{
  [ValueConversion(typeof(JobRule_Base), typeof(ImageSource))]
  public class DataJobToImageConverter : IValueConverter
  {
    #region Fields

    /// <summary>
    /// Stays null until Mappers is first read and then holds the single shared table for this
    /// converter instance.
    /// </summary>
    Dictionary<Type, string> _dictMappers;

    #endregion Fields

    #region Private Properties

    /// <summary>
    /// Builds the table on first access and returns the same instance afterwards, so every lookup
    /// after the first skips construction.
    /// </summary>
    Dictionary<Type, string> Mappers
    {
      get
      {
        if(null == _dictMappers)
        {
          // Keys are exact types, so a subclass of a listed rule gets no icon unless it is listed
          // itself. Source and profile rules use the right-arrow icons and output, logger and
          // format rules use the left-arrow ones.
          _dictMappers = new Dictionary<Type, string>
          {
            [typeof(RuleSource_Directory)] = "folder-filled-arrow-right-filled-small",
            [typeof(RuleSource_AzureBlob)] = "cloud-server-filled-arrow-right-filled-small",
            [typeof(RuleSource_SQLServer)] = "database-server-filled-arrow-right-filled-small",
            [typeof(RuleSource_HTTPRequest)] = "project-web-arrow-right-filled-small",

            [typeof(RuleProfile_CSV)] = "document-format-csv-arrow-right-filled-small",
            [typeof(RuleProfile_Token)] = "document-type-help-arrow-right-filled-small",
            [typeof(RuleProfile_XML)] = "document-type-code-1-arrow-right-filled-small",
            [typeof(RuleProfile_JSON)] = "document-type-code-2-arrow-right-filled-small",
            [typeof(RuleProfile_SQLTable)] = "table-add-database-filled-arrow-right-filled-small",
            [typeof(RuleProfile_HTMLTable)] = "document-type-html-arrow-right-filled-small",

            [typeof(CleanerReferenceExternal)] = "cleaner-link-small",
            [typeof(CleanerReferenceEmbedded)] = "cleaner-attach-small",

            [typeof(RuleOutput_Directory)] = "folder-filled-arrow-left-filled-small",
            [typeof(RuleOutput_AzureBlob)] = "cloud-server-filled-arrow-left-filled-small",
            [typeof(RuleOutput_SQLServer)] = "database-server-filled-arrow-left-filled-small",

            [typeof(RuleLogger_File)] = "file-library-arrow-left-filled-small",

            [typeof(RuleFormat_CSV)] = "document-format-csv-arrow-left-filled-small",
            [typeof(RuleFormat_Token)] = "document-type-help-arrow-left-filled-small",
            [typeof(RuleFormat_HTML)] = "document-type-html-arrow-left-filled-small",
            [typeof(RuleFormat_XML)] = "document-type-code-1-arrow-left-filled-small",
            [typeof(RuleFormat_JSON)] = "document-type-code-2-arrow-left-filled-small",
            [typeof(RuleFormat_TextTemplate)] = "document-spreadsheet-template-arrow-left-filled-small",
            [typeof(RuleFormat_SQLTable)] = "table-add-database-filled-arrow-left-filled-small",
            [typeof(RuleFormat_SQLiteDb)] = "table-add-database-arrow-left-filled-small",
          };
        }

        return _dictMappers;
      }
    }

    #endregion Private Properties

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      ImageSource imgSource = null;
      string strKey = string.Empty;

      // Anything that does not implement IJobRule, including null, skips the lookup and leaves
      // strKey empty.
      if(value is IJobRule jobRule)
      {
        // Uses the concrete runtime type, not the declared interface, because the table keys are
        // concrete rule classes.
        Type typeRule = value.GetType();

        // On a miss TryGetValue sets strKey to null, which the next check treats the same as
        // empty.
        Mappers.TryGetValue(typeRule, out strKey);
      }

      // Covers both the non-rule case (empty) and the unmapped-type case (null), so FindResource
      // is only called with a real key.
      if(false == string.IsNullOrEmpty(strKey))
      {
        // FindResource throws if the key is absent from the application resources, and the cast
        // throws if the resource is not an ImageSource.
        imgSource = (ImageSource)Application.Current.FindResource(strKey);
      }

      return imgSource;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The binding is one-way, because an image cannot be mapped back to a rule.
      throw new NotSupportedException();
    }
  }
}
