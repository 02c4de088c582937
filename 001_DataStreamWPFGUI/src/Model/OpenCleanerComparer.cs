/*
 * Orders cleaner containers by cleaner name, ordinally; a missing cleaner or name sorts before any
 * name.
 */
using System.Collections.Generic;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Extensions;

namespace DataStream.WPFGUI.Model;

public class OpenCleanerComparer : IComparer<ICleanerContainer>
{
	#region IComparer Members

	public int Compare(ICleanerContainer? x, ICleanerContainer? y)
	{
		return string.CompareOrdinal(x.DataCleaner?.Name, y.DataCleaner?.Name);
	}

	#endregion
}
