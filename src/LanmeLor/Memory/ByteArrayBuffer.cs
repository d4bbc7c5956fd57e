using System;
using System.IO;
using AES;

namespace LanmeLor.Memory
{
    /// <summary>
    /// A growable byte buffer for net messages and saves. Writes append at the end, reads go on
    /// from the read position. Numbers are little-endian (BitConverter), a char is one UTF-16
    /// unit of 2 bytes, and a DateTime is a Delphi TDateTime double. Reading past the written
    /// data throws EndOfStreamException.
    /// </summary>
    public class ByteArrayBuffer
    {
        private byte[] _Buff;
        private int _Length;
        private int _Position;

        public ByteArrayBuffer()
        {
            _Buff = new byte[256];
            _Length = 0;
            _Position = 0;
        }

        /// <summary>
        /// 未讀取的長度
        /// </summary>
        public int Available
        {
            get { return _Length - _Position; }
        }

        public void Clear()
        {
            _Length = 0;
            _Position = 0;
        }

        #region Buffer
        private void Grow(int count)
        {
            if (_Length + count > _Buff.Length)
            {
                int size = _Buff.Length;
                while (size < _Length + count)
                {
                    size *= 2;
                }
                Array.Resize(ref _Buff, size);
            }
        }

        /// <summary>
        /// 讀取位置前進 count, 傳回原本的位置
        /// </summary>
        private int Take(int count)
        {
            if (count < 0 || count > Available)
            {
                throw new EndOfStreamException(string.Format("ByteArrayBuffer read {0} bytes, {1} available", count, Available));
            }
            int pos = _Position;
            _Position += count;
            return pos;
        }

        public void Write(byte[] data)
        {
            Grow(data.Length);
            Buffer.BlockCopy(data, 0, _Buff, _Length, data.Length);
            _Length += data.Length;
        }

        /// <summary>
        /// 取出未讀取的全部資料
        /// </summary>
        public byte[] ReadAllData()
        {
            return ReadByteS(Available);
        }

        /// <summary>
        /// 複製全部資料(不管讀取位置)
        /// </summary>
        public byte[] CopyBuff()
        {
            byte[] ret = new byte[_Length];
            Buffer.BlockCopy(_Buff, 0, ret, 0, _Length);
            return ret;
        }

        /// <summary>
        /// The unread rest is replaced by its AES-128 decryption (TntCryptoUtils); reading goes on
        /// from the same position.
        /// </summary>
        public void DecodeByAes128(string key)
        {
            byte[] data = ReadAllData();
            data = TntCryptoUtils.AES128_Decrypt(data, key);
            _Length = _Position;
            Write(data);
        }
        #endregion

        #region Byte Bool
        public void WriteByte(byte value)
        {
            Grow(1);
            _Buff[_Length] = value;
            _Length++;
        }

        public byte ReadByte()
        {
            return _Buff[Take(1)];
        }

        public void WriteBool(bool value)
        {
            WriteByte((byte)(value ? 1 : 0));
        }

        public bool ReadBool()
        {
            return ReadByte() != 0;
        }
        #endregion

        #region Number
        public void WriteUShort(ushort value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public ushort ReadUShort()
        {
            return BitConverter.ToUInt16(_Buff, Take(2));
        }

        public void WriteInt(int value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public int ReadInt()
        {
            return BitConverter.ToInt32(_Buff, Take(4));
        }

        public void WriteUInt(uint value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public uint ReadUInt()
        {
            return BitConverter.ToUInt32(_Buff, Take(4));
        }

        public void WriteLong(long value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public long ReadLong()
        {
            return BitConverter.ToInt64(_Buff, Take(8));
        }

        public void WriteDouble(double value)
        {
            Write(BitConverter.GetBytes(value));
        }

        public double ReadDouble()
        {
            return BitConverter.ToDouble(_Buff, Take(8));
        }

        /// <summary>
        /// Delphi TDateTime (days since 1899-12-30 as a double)
        /// </summary>
        public void WriteDateTime(DateTime value)
        {
            WriteDouble(EngineTools.CSharpToDelphiTime(value));
        }

        public DateTime ReadDateTime()
        {
            return EngineTools.DelphiToCSharpTime(ReadDouble());
        }
        #endregion

        #region Bytes
        public void WriteByteS(byte[] value)
        {
            Write(value);
        }

        public byte[] ReadByteS(int count)
        {
            byte[] ret = new byte[count];
            Buffer.BlockCopy(_Buff, Take(count), ret, 0, count);
            return ret;
        }

        public byte[] ReadByteS(uint count)
        {
            return ReadByteS((int)count);
        }

        /// <summary>
        /// 二維陣列, 依列順序寫入, 沒有長度
        /// </summary>
        public void WriteByteSArray2(byte[,] value)
        {
            byte[] data = new byte[value.Length];
            Buffer.BlockCopy(value, 0, data, 0, data.Length);
            Write(data);
        }

        public byte[,] ReadByteSArray2(int count1, int count2)
        {
            byte[,] ret = new byte[count1, count2];
            Buffer.BlockCopy(_Buff, Take(count1 * count2), ret, 0, count1 * count2);
            return ret;
        }
        #endregion

        #region Chars String
        /// <summary>
        /// 全部字元, 每字 2 bytes, 沒有長度
        /// </summary>
        public void WriteCharS(char[] value)
        {
            byte[] data = new byte[value.Length * 2];
            Buffer.BlockCopy(value, 0, data, 0, data.Length);
            Write(data);
        }

        public char[] ReadCharS(int count)
        {
            char[] ret = new char[count];
            Buffer.BlockCopy(_Buff, Take(count * 2), ret, 0, count * 2);
            return ret;
        }

        /// <summary>
        /// 字串的全部字元, 沒有長度
        /// </summary>
        public void WriteString(string value)
        {
            WriteCharS(value.ToCharArray());
        }

        public string ReadString(int count)
        {
            return new string(ReadCharS(count));
        }

        /// <summary>
        /// 1 byte 字數 + 字元. A null string is written as empty; more than 255 chars are cut.
        /// </summary>
        public void WriteStringByByte(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            int count = Math.Min(value.Length, byte.MaxValue);
            WriteByte((byte)count);
            WriteCharS(value.ToCharArray(0, count));
        }

        public string ReadStringByByte()
        {
            return ReadString(ReadByte());
        }

        /// <summary>
        /// 2 bytes 字數 + 字元. A null string is written as empty; more than 65535 chars are cut.
        /// </summary>
        public void WriteStringByUShort(string value)
        {
            if (value == null)
            {
                value = string.Empty;
            }
            int count = Math.Min(value.Length, ushort.MaxValue);
            WriteUShort((ushort)count);
            WriteCharS(value.ToCharArray(0, count));
        }

        public string ReadStringByUShort()
        {
            return ReadString(ReadUShort());
        }
        #endregion
    }
}
