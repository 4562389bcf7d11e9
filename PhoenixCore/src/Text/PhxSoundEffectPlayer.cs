using System.Collections.Generic;

namespace Phoenix.Core
{
    /// <summary>
    /// The sound effect player. There is no audio device on this host, so playing a sound means
    /// resolving its resource and recording it in PlayedSounds, in the order asked; effects with
    /// no resource (None) are not recorded. Safe to call from any thread.
    /// </summary>
    public partial class PhxSoundEffectPlayer : IPhxSoundEffectPlayer
    {
        private readonly IPhxSoundEffectResolver _resolver;
        private readonly List<string> _playedSounds = new List<string>();

        public PhxSoundEffectPlayer(IPhxSoundEffectResolver resolver)
        {
            _resolver = resolver;
        }

        /// <summary>
        /// The resource names played so far, oldest first.
        /// </summary>
        public IReadOnlyList<string> PlayedSounds
        {
            get
            {
                lock (_playedSounds)
                {
                    return _playedSounds.ToArray();
                }
            }
        }

        public void PlaySoundEffect(PhxSoundEffect soundEffect)
        {
            var resource = _resolver.ResolveSoundEffect(soundEffect);
            if (resource == null)
            {
                return;
            }

            lock (_playedSounds)
            {
                _playedSounds.Add(resource);
            }
        }
    }
}
