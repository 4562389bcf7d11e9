/*
 * Carries what MediaService needs to build a media flow worker; Options must be set, because
 * MediaService reads it without a null check.
 */
using System;
using System.Collections.Generic;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class MediaItem
	{
		public IAsset Asset { get; set; }
		public Dictionary<string, string> Parameters { get; set; }
		public Object Creator { get; set; }
		public IPhxNavigationContext NavigationContext { get; set; }

		public MediaOptions Options { get; set;}
	}
}
