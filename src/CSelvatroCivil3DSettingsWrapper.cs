using System;
using SelvatroCivil3DUtils;
using SelvatroToCivil3DIEPlugin;

namespace PellaNex
{
    /// <summary>
    /// Static facade over the COM settings object. Every call looks up AutoCAD and the interface
    /// object again and keeps no reference between calls. No exception escapes to the caller.
    /// </summary>
    public static class CSelvatroCivil3DSettingsWrapper
    {
        /// <summary>
        /// This ProgID is passed to GetInterfaceObject and must match the registered COM class. If
        /// it does not, every method below ends in its catch and only writes a trace line.
        /// </summary>
        private const string ProgID = "SelvatroToCivil3DPlugin2015.CSelvatroToCivil3DSettingsImpl2015";

        public static void Settings_SetDistanceUnits(int hSession, int units)
        {
            try
            {
                // get the instance of the com class
                Autodesk.AutoCAD.Interop.AcadApplication objApp = Services.GetAcadInstance();
                // When no AutoCAD instance is found, the method returns without forwarding the
                // call and without tracing.
                if (objApp != null)
                {
                    // get the interface object
                    object objObject = objApp.GetInterfaceObject(ProgID);
                    // A null object also returns silently. An object that does not implement
                    // ISelvatroToCivil3DAPI throws InvalidCastException at the cast, which the
                    // catch below logs.
                    if (objObject != null)
                    {
                        // create the interface type
                        ISelvatroToCivil3DAPI com_obj = (ISelvatroToCivil3DAPI)objObject;
                        // call the interface method
                        com_obj.Settings_SetDistanceUnits(hSession, units);
                    }
                }
            }
            // make sure that exceptions are not passed behind the .NET boundary
            catch (Exception e)
            {
                // The caller gets no failure signal, so this trace line is the only record of the
                // error.
                Trace.Message("Settings_SetDistanceUnits failed: " + e.Message);
            }
        }

        /// <summary>
        /// Same lookup and error handling as Settings_SetDistanceUnits; only the forwarded call
        /// differs.
        /// </summary>
        public static void Settings_SetAngleUnits(int hSession, int units)
        {
            try
            {
                // get the instance of the com class
                Autodesk.AutoCAD.Interop.AcadApplication objApp = Services.GetAcadInstance();
                if (objApp != null)
                {
                    // get the interface object
                    object objObject = objApp.GetInterfaceObject(ProgID);
                    if (objObject != null)
                    {
                        // create the interface type
                        ISelvatroToCivil3DAPI com_obj = (ISelvatroToCivil3DAPI)objObject;
                        // call the interface method
                        com_obj.Settings_SetAngleUnits(hSession, units);
                    }
                }
            }
            // make sure that exceptions are not passed behind the .NET boundary
            catch (Exception e)
            {
                Trace.Message("Settings_SetAngleUnits failed: " + e.Message);
            }
        }

        public static void GlobalSettings_SetTextSize(int hSession, double text_size)
        {
            try
            {
                // get the instance of the com class
                Autodesk.AutoCAD.Interop.AcadApplication objApp = Services.GetAcadInstance();
                if (objApp != null)
                {
                    // get the interface object
                    object objObject = objApp.GetInterfaceObject(ProgID);
                    if (objObject != null)
                    {
                        // create the interface type
                        ISelvatroToCivil3DAPI com_obj = (ISelvatroToCivil3DAPI)objObject;
                        // call the interface method
                        com_obj.GlobalSettings_SetTextSize(hSession, text_size);
                    }
                }
            }
            // make sure that exceptions are not passed behind the .NET boundary
            catch (Exception e)
            {
                Trace.Message("GlobalSettings_SetTextSize failed: " + e.Message);
            }
        }

        public static void Settings_GetDistanceUnits(int hSession, out int units)
        {
            // units is set before the try, so the out value is defined on every early return and
            // after any exception. A caller therefore cannot tell a real 0 from a failed read.
            units = 0;
            try
            {
                // get the instance of the com class
                Autodesk.AutoCAD.Interop.AcadApplication objApp = Services.GetAcadInstance();
                if (objApp != null)
                {
                    // get the interface object
                    object objObject = objApp.GetInterfaceObject(ProgID);
                    if (objObject != null)
                    {
                        // create the interface type
                        ISelvatroToCivil3DAPI com_obj = (ISelvatroToCivil3DAPI)objObject;
                        // call the interface method
                        com_obj.Settings_GetDistanceUnits(hSession, out units);
                    }
                }
            }
            // make sure that exceptions are not passed behind the .NET boundary
            catch (Exception e)
            {
                Trace.Message("Settings_GetDistanceUnits failed: " + e.Message);
            }
        }

        public static void Settings_GetAngleUnits(int hSession, out int units)
        {
            // Same default as Settings_GetDistanceUnits: 0 on any failure path.
            units = 0;
            try
            {
                // get the instance of the com class
                Autodesk.AutoCAD.Interop.AcadApplication objApp = Services.GetAcadInstance();
                if (objApp != null)
                {
                    // get the interface object
                    object objObject = objApp.GetInterfaceObject(ProgID);
                    if (objObject != null)
                    {
                        // create the interface type
                        ISelvatroToCivil3DAPI com_obj = (ISelvatroToCivil3DAPI)objObject;
                        // call the interface method
                        com_obj.Settings_GetAngleUnits(hSession, out units);
                    }
                }
            }
            // make sure that exceptions are not passed behind the .NET boundary
            catch (Exception e)
            {
                Trace.Message("Settings_GetAngleUnits failed: " + e.Message);
            }
        }
    }
}
