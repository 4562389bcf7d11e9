/*
 * Plain data holder for one menu entry. SubMenu holds nested entries of the same type, and the
 * empty constructor leaves every property at its default, so SubMenu starts as null.
 */
using System;
using System.Collections.Generic;

namespace Zenvimex.Core.Carousels
{
    public class CanvasMenuItem
    {
        public string Text { get; set; }
        public string Data { get; set; }
        public bool Sortable { get; set; }
        public bool DisplayModes { get; set; }
        public string ChannelId { get; set; }
        public bool ShowAll { get; set; }
        public string Type { get; set; }
        public bool Hidden { get; set; }
        public string AssetGroup { get; set; }
        public List<CanvasMenuItem> SubMenu { get; set; }

        public CanvasMenuItem()
        {

        }
    }
}
