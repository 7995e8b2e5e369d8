// Stand-in for LibNoise.Generator (LibNoise for Unity): Perlin, Billow, RidgedMultifractal and Voronoi built on own seeded noise.
namespace LibNoise.Generator
{
    // Sums octaves of gradient noise; each octave has its own seed.
    public class Perlin : ModuleBase
    {
        readonly double frequency, lacunarity, persistence;
        readonly int octaves, seed, quality;

        // quality is a LibNoise.QualityMode (the game's own enum: Low 0, Medium 1, High 2).
        public Perlin(double frequency, double lacunarity, double persistence, int octaves, int seed, System.Enum quality) : base(0)
        {
            this.frequency = frequency; this.lacunarity = lacunarity; this.persistence = persistence;
            this.octaves = octaves; this.seed = seed; this.quality = Noise.Quality(quality);
        }

        public override double GetValue(double x, double y, double z)
        {
            double sum = 0, amplitude = 1;
            x *= frequency; y *= frequency; z *= frequency;
            for (int o = 0; o < octaves; o++)
            {
                sum += Octave(Noise.Gradient(x, y, z, unchecked(seed + o), quality)) * amplitude;
                x *= lacunarity; y *= lacunarity; z *= lacunarity;
                amplitude *= persistence;
            }
            return sum;
        }

        // What one octave's noise adds (before its amplitude).
        protected virtual double Octave(double noise) { return noise; }
    }

    // Like Perlin, but each octave is folded (2|n| - 1), which gives rounded, billowy shapes.
    public class Billow : Perlin
    {
        public Billow(double frequency, double lacunarity, double persistence, int octaves, int seed, System.Enum quality)
            : base(frequency, lacunarity, persistence, octaves, seed, quality) { }

        protected override double Octave(double noise) { return 2.0 * System.Math.Abs(noise) - 1.0; }

        public override double GetValue(double x, double y, double z) { return base.GetValue(x, y, z) + 0.5; }
    }

    // Ridged multifractal: sharp ridges where the noise crosses zero, each octave weighted by the one before.
    public class RidgedMultifractal : ModuleBase
    {
        readonly double frequency, lacunarity;
        readonly int octaves, seed, quality;
        readonly double[] weights;

        public RidgedMultifractal(double frequency, double lacunarity, int octaves, int seed, System.Enum quality) : base(0)
        {
            this.frequency = frequency; this.lacunarity = lacunarity;
            this.octaves = octaves; this.seed = seed; this.quality = Noise.Quality(quality);
            weights = new double[System.Math.Max(octaves, 0)];
            double f = 1.0;
            for (int o = 0; o < weights.Length; o++) { weights[o] = 1.0 / f; f *= lacunarity; }
        }

        public override double GetValue(double x, double y, double z)
        {
            double value = 0, weight = 1;
            x *= frequency; y *= frequency; z *= frequency;
            for (int o = 0; o < octaves; o++)
            {
                double signal = 1.0 - System.Math.Abs(Noise.Gradient(x, y, z, unchecked(seed + o), quality));
                signal *= signal * weight;
                weight = System.Math.Min(System.Math.Max(signal * 2.0, 0.0), 1.0);
                value += signal * weights[o];
                x *= lacunarity; y *= lacunarity; z *= lacunarity;
            }
            return value * 1.25 - 1.0;
        }
    }

    // Cells around seeded points: each cell's value in [-1, 1] times displacement, plus (when distance is on) the distance to the point.
    public class Voronoi : ModuleBase
    {
        readonly double frequency, displacement;
        readonly int seed;
        readonly bool distance;

        public Voronoi(double frequency, double displacement, int seed, bool distance) : base(0)
        {
            this.frequency = frequency; this.displacement = displacement; this.seed = seed; this.distance = distance;
        }

        public override double GetValue(double x, double y, double z)
        {
            x *= frequency; y *= frequency; z *= frequency;
            int xi = (int)System.Math.Floor(x), yi = (int)System.Math.Floor(y), zi = (int)System.Math.Floor(z);
            double best = double.MaxValue;
            int bx = xi, by = yi, bz = zi;
            for (int cz = zi - 1; cz <= zi + 1; cz++)
                for (int cy = yi - 1; cy <= yi + 1; cy++)
                    for (int cx = xi - 1; cx <= xi + 1; cx++)
                    {
                        // One hash gives the point's place in its cell, ten bits per axis.
                        uint h = Noise.Hash(cx, cy, cz, seed);
                        double dx = cx + (h & 1023u) / 1024.0 - x;
                        double dy = cy + ((h >> 10) & 1023u) / 1024.0 - y;
                        double dz = cz + ((h >> 20) & 1023u) / 1024.0 - z;
                        double d2 = dx * dx + dy * dy + dz * dz;
                        if (d2 < best) { best = d2; bx = cx; by = cy; bz = cz; }
                    }
            double value = distance ? System.Math.Sqrt(best) * System.Math.Sqrt(3.0) - 1.0 : 0.0;
            return value + displacement * Noise.CellValue(bx, by, bz, unchecked(seed + 1));
        }
    }
}
