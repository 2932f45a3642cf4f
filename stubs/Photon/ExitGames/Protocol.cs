// Stand-in for ExitGames.Client.Photon.Protocol: Photon's big-endian encoding of values into byte arrays.
using System;
using System.Buffers.Binary;

namespace ExitGames.Client.Photon
{
    public class Protocol
    {
        public static void Serialize(float value, byte[] target, ref int targetOffset)
        {
            BinaryPrimitives.WriteSingleBigEndian(target.AsSpan(targetOffset, 4), value);
            targetOffset += 4;
        }

        public static void Deserialize(out float value, byte[] source, ref int offset)
        {
            value = BinaryPrimitives.ReadSingleBigEndian(source.AsSpan(offset, 4));
            offset += 4;
        }
    }
}
