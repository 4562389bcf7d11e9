using System;

namespace Zenvimex.Core
{
    /// <summary>
    /// The asset's format as the TV's screens show it: in high definition, with closed captions,
    /// and the size of its download (as the headend gives it).
    /// </summary>
    public partial class AssetBase
    {
        public bool HD { get; set; }

        public bool CC { get; set; }

        public string FileSize { get; set; }

        void ReadFormat(Func<string, string> get)
        {
            HD = ParseBool(get("hd"), false);
            CC = ParseBool(get("cc"), false);
            FileSize = get("fileSize");
        }

        void AddFormat(Action<string, string> add)
        {
            add("hd", HD ? "true" : null);
            add("cc", CC ? "true" : null);
            add("fileSize", FileSize);
        }
    }
}
