// Stand-in for AutoCAD's COM interop (Autodesk.AutoCAD.Interop): the running AutoCAD,
// with only the members that PellaNex calls. AutoCAD Civil 3D is not started.
using System;
using System.Reflection;

namespace Autodesk.AutoCAD.Interop
{
    public interface AcadApplication
    {
        bool Visible { get; set; }
        object GetInterfaceObject(string ProgID);
    }

    public class AcadApplicationClass : AcadApplication
    {
        public bool Visible { get; set; }

        // As AutoCAD does for a registered COM server: the ProgID's first part names
        // the assembly, the whole ProgID the class; a new instance on every call.
        // Throws where nothing serves the ProgID.
        public object GetInterfaceObject(string ProgID)
        {
            Assembly server = Assembly.Load(ProgID.Split('.')[0]);
            return Activator.CreateInstance(server.GetType(ProgID, true));
        }
    }
}
