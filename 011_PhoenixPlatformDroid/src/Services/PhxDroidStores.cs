using Android.App;
using Android.Content;
using Phoenix.Core;

namespace Phoenix.Platform.Droid
{
    /// <summary>
    /// The app's in-memory store of stream contents on Android (one store for the process).
    /// </summary>
    public class PhxDroidMemoryStore : BaseMemoryStore
    {
    }

    /// <summary>
    /// Keeps small secrets (the device id) where only the app can read them.
    /// </summary>
    public interface IPhxSecretTextStore
    {
        /// <summary>The secret kept under <paramref name="key"/>, or null.</summary>
        string GetSecret(string key);

        void SetSecret(string key, string value);
    }

    /// <summary>
    /// Secrets in the app's private preferences, which no other app can read; they stay across
    /// runs until the app is removed.
    /// </summary>
    public class PhxDroidSecretTextStore : IPhxSecretTextStore
    {
        public const string PreferencesName = "phx.secrets";

        public string GetSecret(string key)
        {
            return Preferences.GetString(key, null);
        }

        public void SetSecret(string key, string value)
        {
            var editor = Preferences.Edit();
            editor.PutString(key, value);
            editor.Apply();
        }

        private static ISharedPreferences Preferences
        {
            get { return Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private); }
        }
    }
}
