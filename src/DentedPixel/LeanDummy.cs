namespace DentedPixel
{
	/**
	 * A Dummy class that should never get compiled into the finishing build, but is just for reference only
	 */
	public class LeanDummy
	{
	}
}
