using Phoenix.Core;

namespace Zenvimex.Core
{
    /// <summary>
    /// The device form factor the phone-or-not choices of the styles follow. It is fixed when the
    /// helper is made; make a new helper (and fill the container again) for another form factor.
    /// </summary>
    public partial class ResourceContainerHelper
    {
        private readonly FormFactor _deviceFormFactor;

        public ResourceContainerHelper(FormFactor deviceFormFactor)
        {
            _deviceFormFactor = deviceFormFactor;
        }
    }
}
