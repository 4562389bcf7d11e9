/*
 * A profiler that adds the messenger's subscriber counts for EPG and carousel change messages to
 * the base profile lines.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using Phoenix.Core;
using System.Collections.Generic;

namespace Zenvimex.Core
{
	public class ZenvimexProfiler : PhxProfiler
	{
		readonly IMvxMessenger _messenger;
		public ZenvimexProfiler(IMvxMessenger messenger)
		{
			_messenger = messenger;
		}

		public override List<string> GenerateProfile()
		{
			List<string> list = base.GenerateProfile();

			// Each line has the form "EPGChangeMessage: 3" and is added after the base lines.
			list.Add($"EPGChangeMessage: {_messenger.CountSubscriptionsFor<EPGChangeMessage>()}");
			list.Add($"CarouselChangeMessage: {_messenger.CountSubscriptionsFor<CarouselChangeMessage>()}");

			return list;
		}
	}
}
