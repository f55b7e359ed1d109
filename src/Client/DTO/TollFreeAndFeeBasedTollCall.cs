namespace Device.Zoom.Client.DTO
{
    /// <summary>
    /// A settings object whose fields nothing reads yet; like Tsp, only null versus non-null
    /// survives.
    /// </summary>
    public class TollFreeAndFeeBasedTollCall
    {
    }
}
