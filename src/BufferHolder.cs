/*
 * Holds one ByteArrayBuffer in a public field, with nothing more.
 */
using LanmeLor.Memory;

public class BufferHolder
{
	public ByteArrayBuffer stream;

}
