/// <summary>
/// Names the stores a build can sell through; UncleBill.storeType picks one.
/// </summary>
public class PlatformContext
{
	public enum StoreType
	{
		GoogleStore,
		AmazonStore
	}
}
