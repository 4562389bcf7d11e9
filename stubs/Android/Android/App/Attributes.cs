// Stand-in for Xamarin.Android's manifest attributes (Android.App): they mark the application,
// activities, services and intent filters; the ActivityThread reads them to find components.
using System;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public string Banner { get; set; }

        public string Logo { get; set; }

        public bool AllowBackup { get; set; }

        public bool Debuggable { get; set; }

        public bool HardwareAccelerated { get; set; }

        public bool LargeHeap { get; set; }

        public bool SupportsRtl { get; set; }

        public bool UsesCleartextTraffic { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public bool Exported { get; set; }

        public bool Enabled { get; set; }

        public bool HardwareAccelerated { get; set; }

        public bool ExcludeFromRecents { get; set; }

        public bool ClearTaskOnLaunch { get; set; }

        public bool AlwaysRetainTaskState { get; set; }

        public bool ResizeableActivity { get; set; }

        public bool StateNotNeeded { get; set; }

        public string TaskAffinity { get; set; }

        public string ParentActivity { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ServiceAttribute : Attribute
    {
        public string Name { get; set; }

        public string Label { get; set; }

        public bool Enabled { get; set; }

        public bool Exported { get; set; }

        public string Permission { get; set; }

        public string Process { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }

        public string DataHost { get; set; }

        public string DataPath { get; set; }

        public string DataPathPrefix { get; set; }

        public string DataMimeType { get; set; }

        public string[] DataSchemes { get; set; }

        public int Priority { get; set; }

        public string Label { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// The filter that this attribute declares.
        /// </summary>
        internal Android.Content.IntentFilter ToFilter()
        {
            // Only the priority, actions, categories and schemes go into the filter. DataHost,
            // DataPath, DataPathPrefix, DataMimeType, Label and Icon are ignored here, whereas
            // Xamarin.Android writes them into the manifest's intent-filter.
            var filter = new Android.Content.IntentFilter { Priority = Priority };
            foreach (var action in Actions ?? new string[0])
            {
                filter.AddAction(action);
            }

            foreach (var category in Categories ?? new string[0])
            {
                filter.AddCategory(category);
            }

            foreach (var scheme in DataSchemes ?? (DataScheme == null ? new string[0] : new[] { DataScheme }))
            {
                filter.AddDataScheme(scheme);
            }

            return filter;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string Value { get; set; }

        public string Resource { get; set; }
    }
}
