/// <summary>
/// This class contiains adnetwork config data.
/// </summary>
public class AdnetworkConfig
{
    /// <summary>
    /// Placement names act as lookup keys and must be unique within each ad type.
    /// </summary>
    public AdnetworkPlacement[] placements;
}
