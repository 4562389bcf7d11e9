namespace Phoenix.Core
{
    /// <summary>
    /// Feature switches and settings by key, such as "gated_login" or "support_deeplink". Each
    /// app sets its switches at start-up; a switch that was never set is off.
    /// </summary>
    public partial interface IPhxBehaviours
    {
        /// <summary>
        /// Whether the switch is on. <paramref name="input"/> lets an implementation decide by
        /// context; the plain implementation ignores it.
        /// </summary>
        bool BoolBehaviourForKey(string key, object input = null);

        void SetBoolBehaviourForKey(string key, bool value);

        /// <summary>
        /// A numeric setting, such as an animation speed; 0 when it was never set.
        /// </summary>
        int IntBehaviourForKey(string key, object input = null);

        void SetIntBehaviourForKey(string key, int value);
    }
}
