// Stand-in for System.Windows.Media.Media3D.Vector3D from the framework's PresentationCore,
// which Mono does not ship. Only the members SelraBex uses: the (x, y, z) constructor,
// CrossProduct, DotProduct and Normalize.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media.Media3D
{
    /// <summary>A vector in 3-D space.</summary>
    public struct Vector3D
    {
        private double _x, _y, _z;

        public Vector3D(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public static Vector3D CrossProduct(Vector3D a, Vector3D b)
        {
            return new Vector3D(a._y * b._z - a._z * b._y, a._z * b._x - a._x * b._z, a._x * b._y - a._y * b._x);
        }

        public static double DotProduct(Vector3D a, Vector3D b)
        {
            return a._x * b._x + a._y * b._y + a._z * b._z;
        }

        /// <summary>Scales the vector to length 1 (a zero vector becomes NaN components).</summary>
        public void Normalize()
        {
            double length = Math.Sqrt(DotProduct(this, this));
            _x /= length;
            _y /= length;
            _z /= length;
        }
    }
}
