/*
 * Session consumer that also holds the asset, its show asset and the last initialised position;
 * IOzTamSesssionConsumer extends it.
 */
using Phoenix.Core;
using System;

namespace Zenvimex.Core.ViewModels.Player.v2
{
	public interface IZenvimexAssetPlayerSessionConsumer : IPlayerSessionConsumer
	{
		TimeSpan LastInitialisedPosition { set; get; }

		AssetBase Asset { set; get; }

		AssetBase ShowAsset { set; get; }
	}
}
