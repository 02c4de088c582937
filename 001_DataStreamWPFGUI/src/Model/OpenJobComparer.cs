/*
 * Orders job containers by job rules name, ordinally; a missing rules object or name sorts first.
 */
using System.Collections.Generic;
using DataStream.WPFGUI.WindowView.Main.Interface;
using WelmeLio.Core.Extensions;

namespace DataStream.WPFGUI.Model;

public class OpenJobComparer : IComparer<IJobContainer>
{
	#region IComparer Members

	public int Compare(IJobContainer? x, IJobContainer? y)
	{
		return string.CompareOrdinal(x.JobRules?.Name, y.JobRules?.Name);
	}

	#endregion
}
