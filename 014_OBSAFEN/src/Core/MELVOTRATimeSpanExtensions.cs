using System;
using System.Collections.Generic;

namespace OBSAFEN.Core
{
	public static class MELVOTRATimeSpanExtensions
	{
		/// <summary>
		/// Adds up the time spans that the selector gives for each item.
		/// </summary>
		public static TimeSpan Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, TimeSpan> selector)
		{
			var total = TimeSpan.Zero;
			foreach (var item in source)
				total += selector(item);
			return total;
		}
	}
}
