namespace Phoenix.Core
{
    /// <summary>
    /// A yes/no setting that may also be left unset, in which case the default applies.
    /// </summary>
    public enum TriStateBool
    {
        Unset,
        True,
        False
    }

    public static class TriStateBoolExtensions
    {
        public static TriStateBool ToTriStateBool(this bool value)
        {
            return value ? TriStateBool.True : TriStateBool.False;
        }

        /// <summary>False when the setting is left unset.</summary>
        public static bool IsSet(this TriStateBool value)
        {
            return value != TriStateBool.Unset;
        }

        /// <summary>True only when set to True.</summary>
        public static bool ToBool(this TriStateBool value)
        {
            return value == TriStateBool.True;
        }
    }
}
