/*
 * A plain value type of three public doubles: n, e and h.
 */
namespace SelvatroToCivil3DPlugin
{
    public struct TinSurfaceVertex
    {
        public double n;
        public double e;
        public double h;
    }
}
