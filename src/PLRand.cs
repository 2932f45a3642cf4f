/*
 * Seeded pseudo-random generator whose output depends only on its seed, so equal seeds or equal
 * strings replay the same sequence. Both constructors go through Init, which fills the two
 * multiply-with-carry state words and discards a few outputs; every public draw comes from
 * NextInternal.
 */
using UnityEngine;

public class PLRand
{
	private uint m_w;

	private uint m_z;

	public PLRand(int Seed)
	{
		Init(Seed);
	}

	public PLRand(string inString)
	{
		// The seed is the string length plus the characters at sixteen fixed positions taken
		// modulo that length, so an empty string divides by zero and throws.
		int num = 0;
		int[] array = new int[17];
		array[0] = inString.Length;
		array[1] = inString[98447 % inString.Length];
		array[2] = inString[6400 % inString.Length];
		array[3] = inString[45445 % inString.Length];
		array[4] = inString[9144 % inString.Length];
		array[5] = inString[57941 % inString.Length];
		array[6] = inString[12845 % inString.Length];
		array[7] = inString[18944 % inString.Length];
		array[8] = inString[25464 % inString.Length];
		array[9] = inString[24488 % inString.Length];
		array[10] = inString[5665 % inString.Length];
		array[11] = inString[1880 % inString.Length];
		array[12] = inString[1776 % inString.Length];
		array[13] = inString[5999 % inString.Length];
		array[14] = inString[6216 % inString.Length];
		array[15] = inString[9750 % inString.Length];
		array[16] = inString[15944 % inString.Length];
		int[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			num += array2[i];
		}
		Init(num);
	}

	private void Init(int Seed)
	{
		// Example: Seed 0 gives m_w = 5111 and m_z = (0 + 5111) % 18000 = 5111. A state word of
		// zero is replaced below because the update would keep it at zero forever.
		m_w = (uint)((Seed + 5111) % 690000);
		m_z = (uint)((Seed + m_w) % 18000L);
		if (m_w == 0 || m_w == 1179647999u)
		{
			m_w = 1200u;
		}
		if (m_z == 0 || m_z == 2422800383u)
		{
			m_z = 1800u;
		}
		// The left call runs first; the comparison plus either branch discards three or four
		// outputs before the first public draw.
		if (NextInternal() < NextInternal())
		{
			NextInternal();
			NextInternal();
		}
		else
		{
			NextInternal();
		}
	}

	private uint NextInternal()
	{
		m_z = 36969 * (m_z & 0xFFFF) + (m_z >> 16);
		m_w = 18000 * (m_w & 0xFFFF) + (m_w >> 16);
		return (m_z << 16) + m_w;
	}

	public int Next()
	{
		return Next(0, int.MaxValue);
	}

	public int Next(int maxValue)
	{
		return Next(0, maxValue);
	}

	public int Next(int minValue, int maxValue)
	{
		// The raw 32-bit value modulo the range width, offset by minValue; for Next() that is 0 to
		// int.MaxValue - 1.
		return Mathf.Clamp((int)(NextInternal() % (maxValue - minValue)) + minValue, minValue, maxValue);
	}

	public float Next(float minValue, float maxValue)
	{
		return Mathf.Clamp(NextFloat() * (maxValue - minValue) + minValue, minValue, maxValue);
	}

	public float NextFloat()
	{
		return Next() / 2.14748365E+09f;
	}

	public Vector3 OnUnitSphere()
	{
		// Each component is zero or positive, so the direction always falls in the positive
		// octant.
		return new Vector3(NextFloat(), NextFloat(), NextFloat()).normalized;
	}

	public double NextDouble()
	{
		return Next() / 2147483647.0;
	}
}
