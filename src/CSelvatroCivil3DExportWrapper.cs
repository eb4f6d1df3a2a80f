/*
 * Forwards drawing requests (points, polylines, arcs, circles, layers, surfaces, meshes,
 * alignments, corridors, blocks, attributes, text and utility queries) from this program into a
 * COM component that runs inside AutoCAD. Every public method follows the same path: it gets the
 * running AutoCAD application, asks it for the object registered under ProgID, casts that object
 * to the imported interface, and passes its own arguments on unchanged, including the hSession
 * value. No state is kept between calls, so the component is looked up again on every call.
 * Failures never reach the caller: most methods catch the exception, write a message through
 * CTrace.Message and return 0, an empty string or nothing, while a few discard the exception
 * silently. Creation methods hand back a long value that later calls such as Polyline_AddPoint,
 * the SetColor and SetStyle methods or Utility_GetBlockIdFromBlockReference take as their id or
 * handle argument.
 */
using System;

using ISelvatroToCivil3D = PellaNex.ISelvatroToCivil3DAPI;
using CTrace = SelvatroToCivil3DIEPlugin.Trace;

namespace PellaNex
{
    /// <summary>
    /// Static and holds no fields other than the ProgID constant, so concurrent callers share
    /// nothing here. Whether they may overlap inside AutoCAD depends on GetAcadInstance and the
    /// component, neither of which this class controls.
    /// </summary>
    public static class CSelvatroCivil3DExportWrapper
    {


        /// <summary>
        /// The COM ProgID handed to AcadApplication.GetInterfaceObject by every method in this
        /// class. If it does not match a component that AutoCAD can load, every call throws inside
        /// its try block and returns its default value, so changing it affects all members at once.
        /// </summary>
        public const string ProgID = "SelvatroToCivil3DPlugin2015.CSelvatroToCivil3DImportExportPluginImpl2015";

        /*********************************/
        /*          Point                */
        /*********************************/

        public static long AeccPoint_Create(int hSession, string point_name, string layer_name, string description, double n, double e, double h)
        {
            // Starts at 0 so that a null AutoCAD instance, a null wrapper object or a caught
            // exception all return 0 to the caller. A 0 returned by the wrapper itself therefore
            // looks the same to the caller as a failure.
            long id = 0;
            try
            {
                // The instance comes from a shared helper; a null result is checked below, and in
                // that case the method returns its default value without calling anything.
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    // GetInterfaceObject asks the running AutoCAD to create or return the COM
                    // object for ProgID. This class does not cache the result, so each call pays
                    // for the lookup again.
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        // A direct cast rather than "as": if the returned object does not
                        // implement the interface, the InvalidCastException is caught by the
                        // handler below, logged, and the method returns 0.
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // n, e and h are passed on in that order together with the name, layer and
                        // description; the long that comes back becomes this method's result.
                        id = wrapper.AeccPoint_Create(hSession, point_name, layer_name, description, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                // The point name is included in the log message so that a failed point can be
                // found in the trace when many points are exported in a row.
                string msg = "AeccPoint_Create failed: " + ex.Message + " Point name=" + point_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Overload that also takes color and style. It forwards to the interface member
        /// AeccPoint_Create_2, not AeccPoint_Create, so the two overloads reach different wrapper
        /// members. It returns 0 under the same failure conditions as the first overload.
        /// </summary>
        public static long AeccPoint_Create(int hSession, string point_name, string layer_name, string description, double n, double e, double h, int color, int style)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // color and style are passed as plain ints; this code does not check or
                        // convert them.
                        id = wrapper.AeccPoint_Create_2(hSession, point_name, layer_name, description, n, e, h, color, style);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "AeccPoint_Create failed: " + ex.Message + " Point name=" + point_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Has no return value, so a caller can only find out about a failed color change through
        /// the trace output written in the catch block.
        /// </summary>
        public static void AeccPoint_SetColor(int hSession, long id, int color)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // id is passed unchanged; this method does not check whether it is 0, so a
                        // 0 id from a failed create call is still sent to the wrapper.
                        wrapper.AeccPoint_SetColor(hSession, id, color);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "AeccPoint_SetColor failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// Same pattern as AeccPoint_SetColor, but forwards a style value instead of a color.
        /// Failures are logged without the id.
        /// </summary>
        public static void AeccPoint_SetStyle(int hSession, long id, int style)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.AeccPoint_SetStyle(hSession, id, style);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "AeccPoint_SetStyle failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// Returns String.Empty rather than null when AutoCAD or the wrapper is unavailable or the
        /// call throws, so callers can compare the result to an empty string without a null check.
        /// </summary>
        public static string AeccPoint_GetPointNumberAsString(int hSession, long id)
        {
            string point_number = String.Empty;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // Whatever string the wrapper returns is passed through as it is,
                        // including null if the wrapper returns null.
                        point_number = wrapper.AeccPoint_GetPointNumberAsString(hSession, id);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the id rather than a name, because this method only has the id to go on.
                string msg = "AeccPoint_GetPointNumberAsString failed: " + ex.Message + " Point id = " + id;
                CTrace.Message(msg);
            }

            return point_number;
        }

        /*********************************/
        /*          Points               */
        /*********************************/

        public static long Point_Create(int hSession, string layer_name, double n, double e, double h)
        {
            // Unlike AeccPoint_Create, this takes no point name or description, only a layer and
            // n, e, h. The long the wrapper returns, or 0 on failure, is the result.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Point_Create(hSession, layer_name, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the layer name is logged, because this method has no point name to add.
                string msg = "Point_Create failed: " + ex.Message + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /*********************************/
        /*          Polylines            */
        /*********************************/
        /**
        *    Polyline_Create
        *  
        *  */

        public static long Polyline_Create(int hSession, string name, string layer_name, string code_name, bool use3d)
        {
            // Creates an empty polyline through the wrapper; vertices are added afterwards, one at
            // a time, with Polyline_AddPoint using the value returned here. use3d is passed
            // through unchanged.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Polyline_Create(hSession, name, layer_name, code_name, use3d);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Polyline_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Overload with color, style and width that forwards to Polyline_Create_2. The int width
        /// and the bool use3d come after the style values, in the same order the wrapper member
        /// takes them.
        /// </summary>
        public static long Polyline_Create(int hSession, string name, string layer_name, string code_name, int color, int style, int width, bool use3d)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Polyline_Create_2(hSession, name, layer_name, code_name, color, style, width, use3d);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Polyline_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Adds one vertex per call to the polyline given by id. The bulge value is passed on
        /// unchanged. The result is the long the wrapper returns, kept in num_points, or 0 if the
        /// call fails.
        /// </summary>
        public static long Polyline_AddPoint(int hSession, long id, double n, double e, double h, double bulge)
        {
            long num_points = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // Vertex order is the order of the calls. Because a failed call is only
                        // logged, the loop that calls this method carries on and the polyline
                        // simply ends up without that vertex.
                        num_points = wrapper.Polyline_AddPoint(hSession, id, n, e, h, bulge);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Polyline_AddPoint failed: " + ex.Message + "; line_id = " + id;
                CTrace.Message(msg);
            }

            return num_points;
        }

        /// <summary>
        /// Unlike the point setters, this method's catch block below is empty, so a failure leaves
        /// no trace message at all.
        /// </summary>
        public static void Polyline_SetColor(int hSession, long id, int color)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.Polyline_SetColor(hSession, id, color);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets acad.Visible before the lookup, which Polyline_SetColor does not do. Exceptions are
        /// discarded by the empty catch below.
        /// </summary>
        public static void Polyline_SetStyle(int hSession, long id, int style)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    // Makes the AutoCAD application window visible on every call before the
                    // wrapper is fetched. If this property assignment throws, the lookup and the
                    // style call are skipped.
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.Polyline_SetStyle(hSession, id, style);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as Polyline_SetStyle: it makes AutoCAD visible, forwards the int width and
        /// silently discards any exception.
        /// </summary>
        public static void Polyline_SetWidth(int hSession, long id, int width)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.Polyline_SetWidth(hSession, id, width);
                    }
                }
            }
            catch
            {
            }
        }

        /*********************************/
        /*             Lines             */
        /*********************************/
        /**
        *    Arc_Create
        *  
        *  */

        public static long Arc_Create(int hSession, string name, string layer_name, string code_name,
            double n, double e, double h, double radius, double startAngle, double endAngle)
        {
            // Returns the long the wrapper gives for the new arc, or 0 if AutoCAD or the wrapper
            // object is unavailable or the call throws.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // radius, startAngle and endAngle are passed through without being checked
                        // or converted. Whatever angle unit and direction the wrapper expects
                        // applies as it is.
                        id = wrapper.Arc_Create(hSession, name, layer_name, code_name, n, e, h,  radius, startAngle, endAngle);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Arc_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Overload that adds color, style and width. Unlike the point, polyline and layer
        /// overloads, it calls the same interface member name, Arc_Create, with the extra arguments
        /// rather than a member ending in _2.
        /// </summary>
        public static long Arc_Create(int hSession, string name, string layer_name, string code_name,
            double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // The arguments keep the order of the short overload, with color, style
                        // and width added at the end.
                        id = wrapper.Arc_Create(hSession, name, layer_name, code_name, n, e, h,
                            radius, startAngle, endAngle, color, style, width);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Arc_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Forwards a circle given by n, e, h and a radius. Like Arc_Create, it logs the name and
        /// layer on failure and returns 0.
        /// </summary>
        public static long Circle_Create(int hSession, string name, string layer_name, string code_name,
            double n, double e, double h, double radius)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Circle_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Overload with color, style and width. Like the Arc_Create overload, it calls the same
        /// interface member name, Circle_Create.
        /// </summary>
        public static long Circle_Create(int hSession, string name, string layer_name, string code_name,
            double n, double e, double h, double radius, int color, int style, int width)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius, color, style, width);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Circle_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }
        /*********************************/
        /*             Layers            */
        /*********************************/

        public static long Layer_Create(int hSession, string name)
        {
            // Named res rather than id. It still defaults to 0, and the empty catch below means a
            // failed layer creation returns 0 without writing a trace message.
            long res = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    // This setter and the lookup both run inside the try, so a failure anywhere in
                    // them ends with res still 0.
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        res = wrapper.Layer_Create(hSession, name);
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Takes the full set of layer display values: color, line style, line width, point symbol,
        /// area fill style and area transparency. It forwards them in that order to Layer_Create_2.
        /// </summary>
        public static long Layer_Create(int hSession, string name, int color, int line_style, int line_width,
       int point_symbol, int area_fill_style, int area_transparency)
        {
            long res = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        res = wrapper.Layer_Create_2(hSession, name, color, line_style, line_width, point_symbol, area_fill_style, area_transparency);
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /*********************************/
        /*             Surface           */
        /*********************************/

        public static long Surface_Create(int hSession, string name, string layer_name)
        {
            // Makes AutoCAD visible, then returns the wrapper's value for the new surface or 0.
            // The failure message includes only the surface name, not the layer.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Surface_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Surface_Create failed: " + ex.Message + "; name = " + name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// pt_first and pt_last are strings that are passed to the wrapper unchanged. This method
        /// does not parse them, compare them or check their order.
        /// </summary>
        public static void Surface_AddPoints(int hSession, long id, string pt_first, string pt_last)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // Nothing is returned, so the caller cannot tell from this method how many
                        // points were added or whether any were.
                        wrapper.Surface_AddPoints(hSession, id, pt_first, pt_last);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Surface_AddPoints failed: " + ex.Message;
                CTrace.Message(msg);
            }

        }


        /*********************************/
        /*            PolyFaceMeshes     */
        /*********************************/
        public static long PolyFaceMesh_Create(int hSession, string layer_name)
        {
            // Returns the long that later PolyFaceMesh_AddVertex and PolyFaceMesh_AddTriangle
            // calls take as mesh_id, or 0 if creation fails.
            long mesh_id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        mesh_id = wrapper.PolyFaceMesh_Create(hSession, layer_name);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PolyFaceMesh_Create failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return mesh_id;
        }

        /// <summary>
        /// Adds one vertex per call. The value returned, stored as num_vertices, comes from the
        /// wrapper as it is. It is 0 when the call fails, so a 0 cannot be told apart from a
        /// wrapper result of 0.
        /// </summary>
        public static long PolyFaceMesh_AddVertex(int hSession, long mesh_id, double n, double e, double h)
        {
            long num_vertices = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // The order of AddVertex calls is the only thing that fixes vertex
                        // positions in the mesh. A vertex whose call fails is skipped, but later
                        // calls still run.
                        num_vertices = wrapper.PolyFaceMesh_AddVertex(hSession, mesh_id, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PolyFaceMesh_AddVertex failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return num_vertices;
        }

        /// <summary>
        /// Takes four short vertex values, v0 to v3, even though the method name says triangle.
        /// Each must fit in a short, from -32768 to 32767, so a caller holding int indices has to
        /// cast them, and a value such as 40000 cannot be passed.
        /// </summary>
        public static long PolyFaceMesh_AddTriangle(int hSession, long mesh_id, short v0, short v1, short v2, short v3)
        {
            long num = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    acad.Visible = true;
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // The vertex values are passed through unchanged; no checking against the
                        // number of vertices added to mesh_id happens here.
                        num = wrapper.PolyFaceMesh_AddTriangle(hSession, mesh_id, v0, v1, v2, v3);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PolyFaceMesh_AddTriangle failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return num;
        }

        /*********************************/
        /*  Create_Alignment             */
        /*********************************/

        public static long Alignment_Create(int hSession, string name, string layer_name)
        {
            // Creates an alignment with a name and layer only. The result is the wrapper's long,
            // or 0 when AutoCAD or the wrapper is unavailable or the call throws.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Alignment_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Alignment_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /*********************************/
        /*  Create_Corridor              */
        /*********************************/

        public static long Corridor_Create(int hSession, string name, string layer_name)
        {
            // Same shape as Alignment_Create but forwards to Corridor_Create. Nothing links this
            // corridor to an alignment in this code.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Corridor_Create(hSession, name, layer_name);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Corridor_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /*********************************/
        /*  Block                        */
        /*********************************/

        public static long TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h)
        {
            // Forwards a named block placed at n, e, h on layer_name. The failure message names
            // only the layer, not the block name.
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.TopsurvPointBlock_Create(hSession, name, layer_name, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "TopsurvPointBlock_Create failed: " + ex.Message + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Like TopsurvPointBlock_Create, but it also passes a code name and two further strings,
        /// elevation_string and code_record, which this method forwards without reading.
        /// </summary>
        public static long CarlsonPointBlock_Create(int hSession, string name, string layer_name, string code_name,
            double n, double e, double h, string elevation_string, string code_record)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.CarlsonPointBlock_Create(hSession, name, layer_name, code_name, n, e, h,
                            elevation_string, code_record);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "CarlsonPointBlock_Create failed: " + ex.Message + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Forwards a single call with only hSession. It creates nothing that is returned, so a
        /// failure shows up only in the trace.
        /// </summary>
        public static void CarlsonPointBlock_CreateDefinitions(int hSession)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.CarlsonPointBlock_CreateDefinitions(hSession);
                    }
                }
            }
            catch (Exception ex)
            {
                // The logged text uses the name CarlsonPointBlock_CreateAttributeDefinitions, not
                // the method's own name, so a search of the trace for
                // CarlsonPointBlock_CreateDefinitions will not find this message.
                string msg = "CarlsonPointBlock_CreateAttributeDefinitions failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// hBlock, nAttr and bVisible are passed through to the wrapper along with the tag, value,
        /// position and layer. The returned long, or 0, is what Attributes_CreateAttribute later
        /// takes as hAttributeDefinition.
        /// </summary>
        public static long Attributes_CreateAttributeDefinition(int hSession, long hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Attributes_CreateAttributeDefinition(hSession, hBlock, attr_name, tag_name, attr_value, n,
                            e, h, layer_name, nAttr, bVisible);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Attributes_CreateAttributeDefinition failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Needs both a block reference handle and an attribute definition handle, so it only makes
        /// sense after a block reference has been created and Attributes_CreateAttributeDefinition
        /// has returned a value for the definition.
        /// </summary>
        public static long Attributes_CreateAttribute(int hSession, long hBlockReference, long hAttributeDefinition, string attr_tag, string attr_value, 
            double n, double e, double h)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Attributes_CreateAttribute(hSession, hBlockReference, hAttributeDefinition, 
                                attr_tag, attr_value, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Attributes_CreateAttribute failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Takes no layer name, unlike most creation methods here. symbol_color and symbol_type are
        /// forwarded as ints, and the result is the wrapper's long or 0.
        /// </summary>
        public static long PointSymbol_Create(int hSession, string name, string code_name,
            double n, double e, double h, int symbol_color, int symbol_type)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.PointSymbol_Create(hSession, name, code_name, n, e, h, symbol_color, symbol_type);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PointSymbol_Create failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// A one-argument forward with no result. Callers learn of failure only through the trace
        /// message.
        /// </summary>
        public static void PointSymbol_CreateDefinitions(int hSession)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.PointSymbol_CreateDefinitions(hSession);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PointSymbol_CreateDefinitions failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// Same pattern as PointSymbol_CreateDefinitions, but forwards to
        /// PointStyle_CreateDefinitions. Neither method checks whether the other has been called.
        /// </summary>
        public static void PointStyle_CreateDefinitions(int hSession)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.PointStyle_CreateDefinitions(hSession);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "PointStyle_CreateDefinitions failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// Returns two values: the block reference handle as the result and a line handle through
        /// the out parameter hLine. Both default to 0, so a caller that sees 0 for both cannot tell
        /// a failure from a wrapper result of 0.
        /// </summary>
        public static long TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, bool use3d, out long hLine)
        {
            long hBlockReference = 0;
            // C# requires an out parameter to be assigned on every path, including the catch path,
            // so hLine is set to 0 before the try block.
            hLine = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // The wrapper writes hLine directly through its own out parameter. This
                        // method passes the result back without checking it.
                        hBlockReference = wrapper.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, use3d, out hLine);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "TopsurvPolylineBlock_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return hBlockReference;
        }

        /// <summary>
        /// Overload with color, style and width. It calls the same interface member name with those
        /// values placed between h and use3d.
        /// </summary>
        public static long TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h,
            int color, int style, int width, bool use3d, out long hLine)
        {
            long hBlockReference = 0;
            hLine = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        hBlockReference = wrapper.TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, color, style, width, use3d, out hLine);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "TopsurvPolylineBlock_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return hBlockReference;
        }

        /// <summary>
        /// Arc variant of the block-plus-line pattern. The geometry and the color, style and width
        /// values are forwarded in order, and hLine is returned through the out parameter,
        /// defaulting to 0.
        /// </summary>
        public static long TopsurvArcBlock_Create(int hSession, string name, string layer_name,
            double n, double e, double h, double radius, double startAngle, double endAngle,
            int color, int style, int width, out long hLine)
        {
            long hBlockReference = 0;
            hLine = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        hBlockReference = wrapper.TopsurvArcBlock_Create(hSession, name, layer_name, n, e, h, radius, startAngle, endAngle,
                            color, style, width, out hLine);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "TopsurvArcBlock_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return hBlockReference;
        }

        /// <summary>
        /// Circle variant of the same pattern. It takes a radius instead of angles, and hLine again
        /// defaults to 0 before the try block.
        /// </summary>
        public static long TopsurvCircleBlock_Create(int hSession, string name, string layer_name,
            double n, double e, double h, double radius,
            int color, int style, int width, out long hLine)
        {
            long hBlockReference = 0;
            hLine = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        hBlockReference = wrapper.TopsurvCircleBlock_Create(hSession, name, layer_name, n, e, h, radius,
                            color, style, width, out hLine);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "TopsurvCircleBlock_Create failed: " + ex.Message + "; name = " + name + "; layer_name = " + layer_name;
                CTrace.Message(msg);
            }

            return hBlockReference;
        }

        /// <summary>
        /// Writes text on layer_name at n, e, h. nPos and color are forwarded as they are; what
        /// nPos selects is decided by the wrapper, not here.
        /// </summary>
        public static long Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos, int color)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // Returns the wrapper's id for the text, or 0 if the call fails. The
                        // failure message includes neither the text nor the layer.
                        id = wrapper.Text_Write(hSession, layer_name, text, n, e, h, nPos, color);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Text_Write failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// All four descriptive values arrive as strings, including elevation, and are forwarded
        /// without formatting or parsing. No result is returned.
        /// </summary>
        public static void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes,
                double n, double e, double h)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.Text_WriteInfoText(hSession, name, elevation, codestyle, attributes, n, e, h);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Text_WriteInfoText failed: " + ex.Message;
                CTrace.Message(msg);
            }
        }

        /// <summary>
        /// Turns a block reference handle into a block id through the wrapper. It returns 0 on any
        /// failure, including when hBlockReference is itself 0 and the wrapper throws.
        /// </summary>
        public static long Utility_GetBlockIdFromBlockReference(int hSession, long hBlockReference)
        {
            long id = 0;
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        id = wrapper.Utility_GetBlockIdFromBlockReference(hSession, hBlockReference);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Utility_GetBlockIdFromBlockReference failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return id;
        }

        /// <summary>
        /// Takes only hSession and returns nothing. Failures are logged and otherwise ignored.
        /// </summary>
        public static void Utility_Regen(int hSession)
        {

            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        wrapper.Utility_Regen(hSession);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Utility_Regen failed: " + ex.Message;
                CTrace.Message(msg);
            }

        }


        /// <summary>
        /// Goes through WrapperMethodCall by name instead of calling the typed interface member.
        /// The (int?) cast unboxes the returned object and ?? 0 turns a null result into 0. For
        /// example, a boxed 8 gives 8, while a failed lookup gives null and then 0.
        /// </summary>
        public static int Utility_GetByLayerFlag32()
        {
            // The cast runs outside WrapperMethodCall's try block, so only failures inside the
            // invoke itself are caught and logged.
            return (int?) WrapperMethodCall("Utility_GetByLayerFlag32", null) ?? 0;
        }

        /// <summary>
        /// Unlike its two neighbours, this calls the interface member directly and returns from
        /// inside the try block. Execution reaches the final return 0 only if AutoCAD or the
        /// wrapper object is null or the call throws.
        /// </summary>
        public static int Utility_GetByCodeFlag32()
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        return wrapper.Utility_GetByCodeFlag32();
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = "Utility_GetByCodeFlag32 failed: " + ex.Message;
                CTrace.Message(msg);
            }

            return 0;
        }

        /// <summary>
        /// Same by-name route as Utility_GetByLayerFlag32. A null result, which means failure,
        /// becomes 0.
        /// </summary>
        public static int Utility_GetByMask32()
        {
            return (int?) WrapperMethodCall("Utility_GetByMask32", null) ?? 0;
        }

        /// <summary>
        /// Calls any wrapper method by its name at run time through Type.InvokeMember with
        /// BindingFlags.InvokeMethod and no custom binder. Passing null for args means the method
        /// is called with no arguments. The boxed return value, or null on failure, goes back to
        /// the caller, which must cast it.
        /// </summary>
        public static object WrapperMethodCall(string method_name, object[] args)
        {
            try
            {
                Autodesk.AutoCAD.Interop.AcadApplication acad = SelvatroCivil3DUtils.Services.GetAcadInstance();
                if (acad != null)
                {
                    object wrapper_object = acad.GetInterfaceObject(ProgID);
                    if (wrapper_object != null)
                    {
                        ISelvatroToCivil3D wrapper = (ISelvatroToCivil3D)wrapper_object;
                        // Because the member is found by name only when this line runs, a
                        // misspelled method_name or a mismatch in the number or types of arguments
                        // shows up only as an exception caught below.
                        return wrapper.GetType().InvokeMember(
                            method_name,
                            System.Reflection.BindingFlags.InvokeMethod,
                            null,
                            wrapper,
                            args);
                    }
                }
            }
            catch (Exception ex)
            {
                // The caught exception is often a reflection wrapper such as
                // TargetInvocationException, so ex.Message may describe that wrapper instead of
                // the wrapper method's own error.
                string msg = method_name + " failed: " + ex.Message;
                CTrace.Message(msg);
            }

            // Null is the failure signal here. The typed callers turn it into 0, so they also
            // return 0 when the invoked method itself returns null.
            return null;
        }
    }
}
