/*
 * Musgrave's hybrid multifractal over two-dimensional Perlin gradient noise. The permutation table
 * is shuffled from a fixed seed, so the same input always gives the same value. A fractional
 * octave count adds the last octave in part.
 */
using System;

public class FractalNoise
{
	private const int PermutationSize = 256;

	private readonly float lacunarity;
	private readonly float octaves;
	private readonly float[] exponents;
	private readonly int[] permutation = new int[PermutationSize * 2];

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;

		// Each octave's weight is its frequency to the power -h.
		exponents = new float[(int)octaves + 1];
		float frequency = 1.0f;
		for (int i = 0; i < exponents.Length; i++)
		{
			exponents[i] = (float)Math.Pow(frequency, -h);
			frequency *= lacunarity;
		}

		for (int i = 0; i < PermutationSize; i++)
		{
			permutation[i] = i;
		}
		uint seed = 20130601;
		for (int i = PermutationSize - 1; i > 0; i--)
		{
			seed = seed * 1664525 + 1013904223;
			int j = (int)((seed >> 8) % (uint)(i + 1));
			int swap = permutation[i];
			permutation[i] = permutation[j];
			permutation[j] = swap;
		}
		for (int i = 0; i < PermutationSize; i++)
		{
			permutation[PermutationSize + i] = permutation[i];
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;

		int i;
		for (i = 1; weight > 0.001f && i < (int)octaves; i++)
		{
			if (weight > 1.0f)
				weight = 1.0f;
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}

		float remainder = octaves - (int)octaves;
		if (remainder > 0.0f)
			result += remainder * Noise(x, y) * exponents[i];

		return result;
	}

	/// <summary>
	/// Perlin gradient noise, roughly in -1..1 and 0 at every integer lattice point.
	/// </summary>
	private float Noise(float x, float y)
	{
		int xFloor = (int)Math.Floor(x);
		int yFloor = (int)Math.Floor(y);
		float xf = x - xFloor;
		float yf = y - yFloor;
		int xi = xFloor & (PermutationSize - 1);
		int yi = yFloor & (PermutationSize - 1);

		float n00 = Gradient(permutation[permutation[xi] + yi], xf, yf);
		float n10 = Gradient(permutation[permutation[xi + 1] + yi], xf - 1, yf);
		float n01 = Gradient(permutation[permutation[xi] + yi + 1], xf, yf - 1);
		float n11 = Gradient(permutation[permutation[xi + 1] + yi + 1], xf - 1, yf - 1);

		float u = Fade(xf);
		float v = Fade(yf);
		return Lerp(v, Lerp(u, n00, n10), Lerp(u, n01, n11));
	}

	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	private static float Lerp(float t, float a, float b)
	{
		return a + t * (b - a);
	}

	/// <summary>
	/// Dot product of (x, y) with one of eight directions picked by the hash: the diagonals and
	/// the axes.
	/// </summary>
	private static float Gradient(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
		}
	}
}
