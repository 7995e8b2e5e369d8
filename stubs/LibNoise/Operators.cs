// Stand-in for LibNoise.Operator (LibNoise for Unity): Blend, Clamp, Min, Multiply, ScaleBias and Select over source modules.
namespace LibNoise.Operator
{
    // Mixes the first two sources by the third: -1 gives the first, 1 the second.
    public class Blend : ModuleBase
    {
        public Blend(ModuleBase lhs, ModuleBase rhs, ModuleBase controller) : base(3)
        {
            Modules[0] = lhs; Modules[1] = rhs; Modules[2] = controller;
        }

        public override double GetValue(double x, double y, double z)
        {
            double a = Modules[0].GetValue(x, y, z);
            double b = Modules[1].GetValue(x, y, z);
            double t = (Modules[2].GetValue(x, y, z) + 1.0) / 2.0;
            return a + t * (b - a);
        }
    }

    public class Clamp : ModuleBase
    {
        readonly double min, max;

        public Clamp(double min, double max, ModuleBase input) : base(1)
        {
            this.min = min; this.max = max; Modules[0] = input;
        }

        public override double GetValue(double x, double y, double z)
        {
            double v = Modules[0].GetValue(x, y, z);
            return v < min ? min : v > max ? max : v;
        }
    }

    public class Min : ModuleBase
    {
        public Min(ModuleBase lhs, ModuleBase rhs) : base(2) { Modules[0] = lhs; Modules[1] = rhs; }

        public override double GetValue(double x, double y, double z)
        {
            return System.Math.Min(Modules[0].GetValue(x, y, z), Modules[1].GetValue(x, y, z));
        }
    }

    public class Multiply : ModuleBase
    {
        public Multiply(ModuleBase lhs, ModuleBase rhs) : base(2) { Modules[0] = lhs; Modules[1] = rhs; }

        public override double GetValue(double x, double y, double z)
        {
            return Modules[0].GetValue(x, y, z) * Modules[1].GetValue(x, y, z);
        }
    }

    // input * scale + bias
    public class ScaleBias : ModuleBase
    {
        readonly double scale, bias;

        public ScaleBias(double scale, double bias, ModuleBase input) : base(1)
        {
            this.scale = scale; this.bias = bias; Modules[0] = input;
        }

        public override double GetValue(double x, double y, double z)
        {
            return Modules[0].GetValue(x, y, z) * scale + bias;
        }
    }

    // The second source where the controller lies within [-1, 1], else the first; FallOff smooths the change over that width at each bound.
    public class Select : ModuleBase
    {
        /// <summary>
        /// The bounds are fixed at -1 and 1 here, whereas LibNoise's Select lets them be set
        /// through its Minimum and Maximum properties or SetBounds.
        /// </summary>
        const double Minimum = -1.0, Maximum = 1.0;
        double fallOff;

        public Select(ModuleBase inputA, ModuleBase inputB, ModuleBase controller) : base(3)
        {
            Modules[0] = inputA; Modules[1] = inputB; Modules[2] = controller;
        }

        // At most half the range.
        public double FallOff
        {
            get { return fallOff; }
            set { fallOff = System.Math.Min(value, (Maximum - Minimum) / 2.0); }
        }

        public override double GetValue(double x, double y, double z)
        {
            double c = Modules[2].GetValue(x, y, z);
            if (fallOff > 0.0)
            {
                if (c < Minimum - fallOff) return Modules[0].GetValue(x, y, z);
                if (c < Minimum + fallOff)
                    return Mix(Modules[0], Modules[1], (c - (Minimum - fallOff)) / (2.0 * fallOff), x, y, z);
                if (c < Maximum - fallOff) return Modules[1].GetValue(x, y, z);
                if (c < Maximum + fallOff)
                    return Mix(Modules[1], Modules[0], (c - (Maximum - fallOff)) / (2.0 * fallOff), x, y, z);
                return Modules[0].GetValue(x, y, z);
            }
            return c < Minimum || c > Maximum ? Modules[0].GetValue(x, y, z) : Modules[1].GetValue(x, y, z);
        }

        static double Mix(ModuleBase from, ModuleBase to, double t, double x, double y, double z)
        {
            double a = from.GetValue(x, y, z);
            double b = to.GetValue(x, y, z);
            return a + Noise.SCurve3(t) * (b - a);
        }
    }
}
