namespace Phoenix.Core
{
    public partial interface IApplicationSettings
    {
        /// <summary>The status of the box's last software update, kept across restarts ("" for none).</summary>
        string SWUpdateStatus { get; set; }

        /// <summary>The status of the box's last firmware update, kept across restarts ("" for none).</summary>
        string FWUpdateStatus { get; set; }
    }
}
