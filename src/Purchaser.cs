public class Purchaser
{
	/// <summary>
	/// Something sold in the store: a character or the removal of ads.
	/// </summary>
	public interface GameProduct
	{
	}
}
