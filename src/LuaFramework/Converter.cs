/*
 * Converts numbers between the host's byte order and big-endian or little-endian order. Each
 * public method checks BitConverter.IsLittleEndian and either returns the value unchanged or
 * passes it to the private swapByteOrder overload for its type. A swap is its own inverse, so the
 * same call both encodes and decodes. A float reuses the int swap through its raw bit pattern,
 * while a double reverses the bytes of an array.
 */
using System;

namespace LuaFramework {
    public class Converter{
        /// <summary>
        /// On a little-endian host, 0x11223344 comes back as 0x44332211; on a big-endian host the
        /// value is already in order.
        /// </summary>
        public static int GetBigEndian(int value) {
            if(BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static ushort GetBigEndian(ushort value)
        {
            if(BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }

            return value;
        }

        public static uint GetBigEndian(uint value)
        {
            if(BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }

            return value;
        }

        public static long GetBigEndian(long value)
        {
            if(BitConverter.IsLittleEndian)
            {
                return swapByteOrder(value);
            }

            return value;
        }

        public static double GetBigEndian(double value)
        {
            if(BitConverter.IsLittleEndian) {
                return swapByteOrder(value);
            }
            return value;
        }

        public static float GetBigEndian(float value)
        {
            if (BitConverter.IsLittleEndian)
            {
                // Swapping the raw 32-bit pattern, not a numeric conversion, keeps the float's
                // exact bits.
                return BitConverter.Int32BitsToSingle(swapByteOrder(BitConverter.SingleToInt32Bits(value)));
            }
            return value;
        }

        /// <summary>
        /// This is the mirror of GetBigEndian: a swap happens only on a big-endian host.
        /// </summary>
        public static int GetLittleEndian(int value)
        {
            if (BitConverter.IsLittleEndian)
                return value;

            return swapByteOrder(value);
        }

        public static uint GetLittleEndian(uint value)
        {
            if (BitConverter.IsLittleEndian)
                return value;

            return swapByteOrder(value);
        }

        public static UInt16 GetLittleEndian(UInt16 value)
        {
            if (BitConverter.IsLittleEndian)
                return value;

            return swapByteOrder(value);
        }

        public static double GetLittleEndian(double value)
        {
            if (BitConverter.IsLittleEndian)
                return value;

            return swapByteOrder(value);
        }

        /// <summary>
        /// Each term shifts one byte to its mirrored position and masks out everything else.
        /// </summary>
        static int swapByteOrder(int value)
        {
            // The right shift is arithmetic, so the 0xFF mask drops sign-filled bits. The top term
            // is widened to long and masked, so the sign does not leak in before the cast back to
            // int.
            int x = (int)
                  ((0x000000FF & (value >> 24)) |
                   (0x0000FF00 & (value >> 8)) |
                   (0x00FF0000 & (value << 8)) |
                   (0xFF000000L & (value << 24)));
            return x;
        }

        /// <summary>
        /// Working in ulong makes the right shifts logical, and unchecked lets the
        /// signed-to-unsigned casts keep their bits.
        /// </summary>
        static Int64 swapByteOrder(Int64 value)
        {
            unchecked
            {
                ulong x0 = (ulong)value;
                ulong x1 = ((0x00000000000000FF) & (x0 >> 56)
                            | (0x000000000000FF00) & (x0 >> 40)
                            | (0x0000000000FF0000) & (x0 >> 24)
                            | (0x00000000FF000000) & (x0 >> 8)
                            | (0x000000FF00000000) & (x0 << 8)
                            | (0x0000FF0000000000) & (x0 << 24)
                            | (0x00FF000000000000) & (x0 << 40)
                            | (0xFF00000000000000) & (x0 << 56));
                return (Int64)x1;
            }

        }

        static UInt16 swapByteOrder(UInt16 value)
        {
            unchecked
            {
                // The ushort is promoted to int for the shifts, and the masks and cast bring it
                // back to 16 bits.
                UInt16 x = (UInt16)((0x00FF & (value >> 8)) |
                                    (0xFF00 & (value << 8)));
                return x;
            }
        }

        static uint swapByteOrder(uint value)
        {
            unchecked
            {
                uint x = ((0x000000FF) & (value >> 24)
                          | (0x0000FF00) & (value >> 8)
                          | (0x00FF0000) & (value << 8)
                          | (0xFF000000) & (value << 24));
                return x;
            }
        }

        static double swapByteOrder(double value)
        {
            // GetBytes yields the 8 bytes in host order, so reversing the whole array swaps the
            // byte order.
            byte[] doubleBytes = BitConverter.GetBytes(value);
            Array.Reverse(doubleBytes, 0, doubleBytes.Length);
            return BitConverter.ToDouble(doubleBytes, 0);
        }
    }
}
