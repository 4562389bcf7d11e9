using System;
using System.Linq;
using MvvmCross.Plugins.Messenger;
using Zenvimex.Core;

namespace Phoenix.Core
{
    /// <summary>
    /// Published when carousels of the given types should refresh; each carousel checks whether
    /// its own type is among them.
    /// </summary>
    public partial class CarouselChangeMessage : MvxMessage
    {
        public CarouselChangeMessage(object sender, params CarouselViewModel.CarouselType[] carouselTypes)
            : base(sender)
        {
            CarouselTypes = carouselTypes ?? Array.Empty<CarouselViewModel.CarouselType>();
        }

        public CarouselViewModel.CarouselType[] CarouselTypes { get; private set; }

        public bool ContainsTargetCarouselType(CarouselViewModel.CarouselType carouselType)
        {
            return CarouselTypes.Contains(carouselType);
        }
    }
}
