using System.Text;

namespace Phoenix.Core
{
    /// <summary>
    /// Names each effect's resource after the effect in snake case under "sound_", e.g.
    /// PromptPositive plays "sound_prompt_positive".
    /// </summary>
    public partial class PhxSoundEffectResolver : IPhxSoundEffectResolver
    {
        private const string ResourcePrefix = "sound_";

        public string ResolveSoundEffect(PhxSoundEffect soundEffect)
        {
            if (soundEffect <= PhxSoundEffect.None)
            {
                return null;
            }

            var name = soundEffect.ToString();
            var builder = new StringBuilder(ResourcePrefix);
            for (int i = 0; i < name.Length; i++)
            {
                if (char.IsUpper(name[i]) && i > 0)
                {
                    builder.Append('_');
                }
                builder.Append(char.ToLowerInvariant(name[i]));
            }
            return builder.ToString();
        }
    }
}
