/// <summary>
/// The CRC-32 checksum (polynomial 0xEDB88320) of a byte block.
/// </summary>
public class CRC32
{
	static uint[] s_table;

	public static uint CountCrc(byte[] data)
	{
		if (s_table == null)
		{
			s_table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				s_table[n] = c;
			}
		}
		uint crc = 0xFFFFFFFF;
		foreach (byte b in data)
			crc = s_table[(crc ^ b) & 0xFF] ^ (crc >> 8);
		return crc ^ 0xFFFFFFFF;
	}
}
