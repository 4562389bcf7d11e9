/*
 * Adds settable player behaviour, player duration and a resume-from position to the asset player
 * session consumer.
 */
using Zenvimex.Core.ViewModels.Player.v2;
using Phoenix.Core;
using System;

namespace Zenvimex.Core
{
	public interface IOzTamSesssionConsumer : IZenvimexAssetPlayerSessionConsumer
	{
		PlayerBehaviour CurrentPlayerBehaviour { set; get; }

		TimeSpan PlayerDuration{ set; get; }

		System.TimeSpan ResumeFrom { set; get; }
	}
}
