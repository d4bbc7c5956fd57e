/// <summary>
/// Holds one streamCutter in a public field, with nothing more.
/// </summary>
public class StreamHolder
{
	public streamCutter stream;
}
