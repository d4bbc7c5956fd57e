using LanmeLor.Memory;

/// <summary>
/// Holds a single ByteArrayBuffer reference.
/// </summary>
public class StreamHolder2
{
	public ByteArrayBuffer stream;

}
