using System;

namespace Phoenix.Core
{
    /// <summary>
    /// Converts classifications to and from the short codes the server and the screens use
    /// ("G", "PG", "M", "MA15+", "AV15+", "R18+", "NC").
    /// </summary>
    public static partial class ClassificationCategoryExtensions
    {
        /// <summary>
        /// The display and server code of a classification; empty for Unknown.
        /// </summary>
        public static string ToClassificationCategory(this ClassificationCategory category)
        {
            switch (category)
            {
                case ClassificationCategory.NONE:
                    return "NC";
                case ClassificationCategory.G:
                    return "G";
                case ClassificationCategory.PG:
                    return "PG";
                case ClassificationCategory.M:
                    return "M";
                case ClassificationCategory.MA15_PLUS:
                    return "MA15+";
                case ClassificationCategory.AV:
                    return "AV15+";
                case ClassificationCategory.R18_PLUS:
                    return "R18+";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reads a classification code such as "MA15+" or "ma", or a member name such as
        /// "MA15_PLUS". Empty or unrecognised text gives <paramref name="defaultValue"/>.
        /// </summary>
        public static ClassificationCategory ToClassificationCategory(this string code, ClassificationCategory defaultValue = ClassificationCategory.Unknown)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return defaultValue;
            }

            switch (code.Trim().ToUpperInvariant())
            {
                case "NC":
                case "NONE":
                    return ClassificationCategory.NONE;
                case "G":
                case "GENERAL":
                    return ClassificationCategory.G;
                case "PG":
                    return ClassificationCategory.PG;
                case "M":
                    return ClassificationCategory.M;
                case "MA":
                case "MA15":
                case "MA15+":
                case "MA_15":
                    return ClassificationCategory.MA15_PLUS;
                case "AV":
                case "AV15":
                case "AV15+":
                    return ClassificationCategory.AV;
                case "R":
                case "R18":
                case "R18+":
                case "R_18":
                    return ClassificationCategory.R18_PLUS;
            }

            ClassificationCategory parsed;
            if (Enum.TryParse(code.Trim(), true, out parsed) && Enum.IsDefined(typeof(ClassificationCategory), parsed))
            {
                return parsed;
            }

            return defaultValue;
        }
    }
}
