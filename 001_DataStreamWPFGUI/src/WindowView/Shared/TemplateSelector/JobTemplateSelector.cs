/*
 * Picks the view template for each item in the job list by the JobClass of its rule, and looks the
 * template up by key in the container's resources. An item that is not an IJobRule gets the home
 * view.
 */
namespace DataStream.WPFGUI.WindowView.Shared.TemplateSelector
{
	using System.Windows;
	using System.Windows.Controls;
	using DataStream.Engine.Job.Constant;
	using DataStream.Engine.Job.Interface;

	public class JobTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			IJobRule expRule = item as IJobRule;
			string strKey = null;

			if (expRule != null)
			{
				switch (expRule.JobClass)
				{
					case JobClass.Source:
						strKey = "DataStream.Job.Templates.SourceContainer.View";
						break;

					case JobClass.SourceFormat:
						strKey = "DataStream.Job.Templates.SourceFormat.View";
						break;

					case JobClass.Cleaner:
						strKey = "DataStream.Job.Templates.CleanerReference.View";
						break;

					case JobClass.Output:
						strKey = "DataStream.Job.Templates.OutputContainer.View";
						break;

					case JobClass.OutputLogger:
						strKey = "DataStream.Job.Templates.OutputLogger.View";
						break;

					case JobClass.OutputFormat:
						strKey = "DataStream.Job.Templates.OutputFormat.View";
						break;

					// Any JobClass value that is not listed here falls back to the home view.
					default:
						strKey = "DataStream.Job.Templates.Home.View";
						break;
				}
			}
			else
			{
				strKey = "DataStream.Job.Templates.Home.View";
			}

			// Work out the key
			if (!string.IsNullOrEmpty(strKey) == true)
			{
				// FindResource searches the container and its ancestors up to the application
				// resources, and throws if the key is missing; the as-cast gives null if the
				// resource is not a DataTemplate.
				return (container as FrameworkElement).FindResource(strKey) as DataTemplate;
			}

			// Just exit
			return null;
		}
	}
}
