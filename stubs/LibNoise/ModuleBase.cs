// Stand-in for LibNoise.ModuleBase (LibNoise for Unity): the base of all noise modules.
namespace LibNoise
{
    public abstract class ModuleBase
    {
        // The source modules an operator reads from.
        protected ModuleBase[] Modules;

        protected ModuleBase(int sourceCount)
        {
            Modules = new ModuleBase[sourceCount];
        }

        public abstract double GetValue(double x, double y, double z);

        public double GetValue(UnityEngine.Vector3 coordinate)
        {
            return GetValue(coordinate.x, coordinate.y, coordinate.z);
        }
    }
}
