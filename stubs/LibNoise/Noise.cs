// Stand-in for LibNoise's noise maths (LibNoise for Unity): own seeded gradient noise and cell points, not the original's values.
namespace LibNoise
{
    // Shared maths of the generators. Quality is the number of LibNoise.QualityMode: 0 Low, 1 Medium, 2 High.
    internal static class Noise
    {
        // Twelve cube-edge directions for the gradients.
        static readonly int[,] Gradients =
        {
            { 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
            { 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
            { 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 }
        };

        public static uint Hash(int x, int y, int z, int seed)
        {
            unchecked
            {
                uint h = (uint)seed * 0x9E3779B1u;
                h ^= (uint)x * 0x85EBCA77u;
                h = (h << 13 | h >> 19) * 5u + 0xE6546B64u;
                h ^= (uint)y * 0xC2B2AE3Du;
                h = (h << 13 | h >> 19) * 5u + 0xE6546B64u;
                h ^= (uint)z * 0x27D4EB2Fu;
                h ^= h >> 16; h *= 0x85EBCA6Bu;
                h ^= h >> 13; h *= 0xC2B2AE35u;
                h ^= h >> 16;
                return h;
            }
        }

        // A value in [-1, 1] for a lattice cell.
        public static double CellValue(int x, int y, int z, int seed)
        {
            return Hash(x, y, z, seed) / (double)uint.MaxValue * 2.0 - 1.0;
        }

        static double Fade(double t, int quality)
        {
            if (quality <= 0) return t;
            if (quality == 1) return t * t * (3.0 - 2.0 * t);
            return t * t * t * (t * (t * 6.0 - 15.0) + 10.0);
        }

        static double Lerp(double a, double b, double t) { return a + t * (b - a); }

        /// <summary>
        /// Picks one of the twelve fixed cube-edge gradients by hash, unlike LibNoise, which takes
        /// each lattice point's gradient from its own table of random vectors, so the same seed and
        /// coordinates give other values than the library.
        /// </summary>
        static double Corner(int ix, int iy, int iz, double dx, double dy, double dz, int seed)
        {
            int g = (int)(Hash(ix, iy, iz, seed) % 12u);
            return Gradients[g, 0] * dx + Gradients[g, 1] * dy + Gradients[g, 2] * dz;
        }

        // Gradient noise, about in [-1, 1].
        public static double Gradient(double x, double y, double z, int seed, int quality)
        {
            int x0 = (int)System.Math.Floor(x), y0 = (int)System.Math.Floor(y), z0 = (int)System.Math.Floor(z);
            double fx = x - x0, fy = y - y0, fz = z - z0;
            double u = Fade(fx, quality), v = Fade(fy, quality), w = Fade(fz, quality);
            double a = Lerp(Corner(x0, y0, z0, fx, fy, fz, seed), Corner(x0 + 1, y0, z0, fx - 1, fy, fz, seed), u);
            double b = Lerp(Corner(x0, y0 + 1, z0, fx, fy - 1, fz, seed), Corner(x0 + 1, y0 + 1, z0, fx - 1, fy - 1, fz, seed), u);
            double c = Lerp(Corner(x0, y0, z0 + 1, fx, fy, fz - 1, seed), Corner(x0 + 1, y0, z0 + 1, fx - 1, fy, fz - 1, seed), u);
            double d = Lerp(Corner(x0, y0 + 1, z0 + 1, fx, fy - 1, fz - 1, seed), Corner(x0 + 1, y0 + 1, z0 + 1, fx - 1, fy - 1, fz - 1, seed), u);
            return Lerp(Lerp(a, b, v), Lerp(c, d, v), w);
        }

        public static int Quality(System.Enum quality)
        {
            return System.Convert.ToInt32(quality);
        }

        public static double SCurve3(double t) { return t * t * (3.0 - 2.0 * t); }
    }
}
