public class Purchaser
{
	/// <summary>
	/// Something sold in the store: a character or the removal of ads.
	/// </summary>
	public interface GameProduct
	{
		int Index { get; }
		bool Unlocked { get; }
		string ProductID { get; }
	}
}
