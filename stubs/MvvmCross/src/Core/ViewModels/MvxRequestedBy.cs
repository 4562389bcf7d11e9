// Stand-in for MvvmCross 5 (MvvmCross.Core.ViewModels): who asked for a view model.
namespace MvvmCross.Core.ViewModels
{
    public enum MvxRequestedByType
    {
        Unknown,
        Bookmark,
        UserAction,
        Other
    }

    public class MvxRequestedBy
    {
        public static readonly MvxRequestedBy Unknown = new MvxRequestedBy(MvxRequestedByType.Unknown);
        public static readonly MvxRequestedBy Bookmark = new MvxRequestedBy(MvxRequestedByType.Bookmark);
        public static readonly MvxRequestedBy UserAction = new MvxRequestedBy(MvxRequestedByType.UserAction);

        public MvxRequestedBy(MvxRequestedByType type, string additionalInfo = null)
        {
            Type = type;
            AdditionalInfo = additionalInfo;
        }

        public MvxRequestedByType Type { get; set; }

        public string AdditionalInfo { get; set; }
    }
}
