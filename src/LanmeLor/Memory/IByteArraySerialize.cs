/*
 * Declares an interface pairing Serialize and Deserialize over a ByteArrayBuffer.
 */
namespace LanmeLor.Memory
{
    public interface IByteArraySerialize
    {
        void Serialize(ByteArrayBuffer iData);
        void Deserialize(ByteArrayBuffer iData);
    }
}
