// Stand-in for the Perlin noise helper script: smooth 3D gradient noise, about -1 to 1, from a
// fixed shuffle of the 256 lattice values.
using System;
using System.Linq;

public class Perlin
{
    readonly int[] lattice = new int[512];

    public Perlin()
    {
        var random = new Random(1);
        var shuffled = Enumerable.Range(0, 256).OrderBy(_ => random.Next()).ToArray();
        for (int i = 0; i < 512; i++) lattice[i] = shuffled[i & 255];
    }

    public float Noise(float x, float y, float z)
    {
        int cx = (int)Math.Floor(x) & 255, cy = (int)Math.Floor(y) & 255, cz = (int)Math.Floor(z) & 255;
        x -= (float)Math.Floor(x);
        y -= (float)Math.Floor(y);
        z -= (float)Math.Floor(z);
        float u = Fade(x), v = Fade(y), w = Fade(z);
        int a = lattice[cx] + cy, aa = lattice[a] + cz, ab = lattice[a + 1] + cz;
        int b = lattice[cx + 1] + cy, ba = lattice[b] + cz, bb = lattice[b + 1] + cz;
        return Lerp(w,
            Lerp(v, Lerp(u, Gradient(aa, x, y, z), Gradient(ba, x - 1, y, z)), Lerp(u, Gradient(ab, x, y - 1, z), Gradient(bb, x - 1, y - 1, z))),
            Lerp(v, Lerp(u, Gradient(aa + 1, x, y, z - 1), Gradient(ba + 1, x - 1, y, z - 1)), Lerp(u, Gradient(ab + 1, x, y - 1, z - 1), Gradient(bb + 1, x - 1, y - 1, z - 1))));
    }

    static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
    static float Lerp(float t, float a, float b) => a + t * (b - a);

    /// <summary>The dot product of the corner's offset with one of twelve edge directions.</summary>
    float Gradient(int corner, float x, float y, float z)
    {
        int h = lattice[corner] & 15;
        float u = h < 8 ? x : y, v = h < 4 ? y : h == 12 || h == 14 ? x : z;
        return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
    }
}
