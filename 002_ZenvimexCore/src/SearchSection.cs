using System;
using System.Collections;
using System.Collections.Generic;
using Phoenix.Core;
using MvvmCross.Core.ViewModels;

namespace Zenvimex.Core
{
	public class SearchSection: MvxViewModel
	{
	    public DateTime Date { get; set; }
		/// <summary>
		/// Non-generic, so any sequence may replace the default AssetBase list.
		/// </summary>
		public IEnumerable Items { get; set; }
		public IFormattedText Title { get; set; }

	    public SearchSection()
	    {
            // Starts empty, not null, so a new section can be enumerated without a null check.
            Items = new List<AssetBase>();
	    }
	}
}
