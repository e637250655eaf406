using System;
using System.Collections.Generic;

namespace GaltaRio.ToolBox
{
	/// <summary>
	/// Extension methods of the tool box.
	/// </summary>
	public static class Extensions
	{
		public static int CountTrueFor<T>(this List<T> a_list, Predicate<T> a_match)
		{
			int l_count = 0;
			foreach (T l_item in a_list)
			{
				if (a_match(l_item))
				{
					l_count++;
				}
			}
			return l_count;
		}
	}
}
