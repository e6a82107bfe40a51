/// <summary>
/// The rhomb-shaped button of the share panel.
/// </summary>
public class RhombButton : BaseButton
{
}
