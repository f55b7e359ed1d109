namespace Device.Zoom
{
    /// <summary>
    /// The Zoom desktop client dials the number of a zoomphonecall link.
    /// </summary>
    public static class ZoomUrls
    {
        public const string CallPrefix = "zoomphonecall://";
        public const string CallSuffix = "";
    }
}
