/*
 * A tile navigation factory that, when its asset has a show id, adds it to the base path.
 */
using System;
using Phoenix.Core;

namespace Zenvimex.Core
{
	public class ShowBasedTileNavigationFactory : BaseTileNavigationFactory
	{
		#region public overrides

		public override string generateNavigationPath()
		{
			if (_asset != null && !String.IsNullOrEmpty(_asset.ShowId)) {
				WithShowId(_asset.ShowId);
			}

			var retVal = base.generateNavigationPath();

			if(!string.IsNullOrEmpty(_showId))
			{
				retVal += string.Format("&showId={0}", _showId);
				// Whenever a show id is added, the content source is also set to SWITCH.
				_source = ContentSource.SWITCH;
			}

			return retVal;
		}
		#endregion
	}
}
