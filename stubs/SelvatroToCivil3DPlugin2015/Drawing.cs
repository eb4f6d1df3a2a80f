// Stand-in for the drawing open in AutoCAD Civil 3D, which is not started:
// the one drawing that the Selvatro plug-in works on, kept in memory.
using System;
using System.Collections.Generic;

namespace SelvatroToCivil3DPlugin2015
{
    public class Entity
    {
        public string Kind;
        public string Name;
        public string Layer;
        public string Code;
        public string Tag;
        public string Text;
        public double N, E, H;
        public double Radius, StartAngle, EndAngle;
        public int Color, Style, Width;
        public int PointSymbol, FillStyle, Transparency;
        public int Number;
        public bool Is3d, Visible;
        public long Block;
        public List<double[]> Vertices = new List<double[]>();
        public List<short[]> Faces = new List<short[]>();
        public List<long> Members = new List<long>();
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
    }

    public static class Drawing
    {
        public static readonly Dictionary<long, Entity> Entities = new Dictionary<long, Entity>();
        public static readonly Dictionary<string, long> Layers = new Dictionary<string, long>();
        public static readonly Dictionary<string, long> Definitions = new Dictionary<string, long>();
        public static int DistanceUnits, AngleUnits;
        public static double TextSize;
        public static int LastPointNumber;
        public static int Regens;

        public static long Add(Entity entity)
        {
            long id = Entities.Count + 1;
            Entities.Add(id, entity);
            return id;
        }

        // as Civil 3D, refuses an id that the drawing does not hold, or that holds another kind
        public static Entity Get(long id, string kind)
        {
            if (!Entities.TryGetValue(id, out Entity entity) || entity.Kind != kind)
            {
                throw new ArgumentException("eInvalidObjectId: no " + kind + " has id " + id);
            }

            return entity;
        }

        // the block or style definition of that name, made on first use
        public static long Definition(string kind, string name) => Named(Definitions, kind, name);

        // the entity that names holds under that name, made on first use
        public static long Named(Dictionary<string, long> names, string kind, string name)
        {
            if (!names.TryGetValue(name, out long id))
            {
                id = Add(new Entity { Kind = kind, Name = name });
                names.Add(name, id);
            }

            return id;
        }
    }
}
