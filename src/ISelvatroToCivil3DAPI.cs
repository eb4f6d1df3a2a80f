/*
 * Declares the COM-visible contract that drawing-side code is reached through. Application members
 * and the Utility flag getters take no session. Session_Open returns an int that most other
 * members take back as hSession. Create members return Int64 ids, which the setter, Get and
 * AddPoint/AddVertex members take back. Reading a drawing goes through a GetObjectIdCollection
 * member that hands out an IEnumerator, then a Get member per id. CSelvatroCivil3DSettingsWrapper
 * resolves this interface from namespace PellaNex, casts the object from GetInterfaceObject to it,
 * and forwards the five Settings calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PellaNex
{
    /// <summary>
    /// A COM-visible interface is dual by default, so COM clients bind to its slots in declaration
    /// order; keep the Guid fixed and add members only at the end, or clients built against the old
    /// layout call the wrong slot.
    /// </summary>
    [ComVisible(true)]
    [Guid("85CDB4CF-C0EF-4c87-A810-673EFD6BE037")]
    public interface ISelvatroToCivil3DAPI
    {
        bool Application_Initialize();
        void Application_ZoomExtents();
        int Application_GetDrawingsCount();
        /// <summary>
        /// Takes a drawing index, with Application_GetDrawingsCount as the matching int count, and
        /// reports the drawing's name and whether it is the current one.
        /// </summary>
        void Application_GetDrawingName (int iDrawing, out string sName, out bool bCurrent);
        bool Application_HasDrawing(string sName);
        void Application_IsAcadApplicationActive (out bool bActive, out bool bAeccSupport);
        void Application_SetTopmost();
        /// <summary>
        /// The handle is Int64 so it fits a window handle from either a 32-bit or a 64-bit process.
        /// </summary>
        Int64 Application_GetWindowHandle();

        /// <summary>
        /// The int returned here is the hSession that the later members take; the lock and
        /// transaction members are declared as open/close pairs on that same handle.
        /// </summary>
        int Session_Open(string documentName);
        void Session_Close(int hSession);
        void Session_OpenDocumentLock(int hSession);
        void Session_CloseDocumentLock(int hSession);
        void Session_OpenTransaction(int hSession);
        void Session_CloseTransaction(int hSession);

        /// <summary>
        /// The settings wrapper swallows any exception from these calls and only traces it, so
        /// callers of the setters get no failure signal.
        /// </summary>
        void Settings_SetDistanceUnits(int hSession, int units);
        void Settings_SetAngleUnits(int hSession, int units);
        void GlobalSettings_SetTextSize(int hSession, double text_size);

        /// <summary>
        /// Through the wrapper, units stays 0 when AutoCAD is not found, GetInterfaceObject returns
        /// null, or the call throws, so 0 also stands for a failed read.
        /// </summary>
        void Settings_GetDistanceUnits(int hSession, out int units);
        void Settings_GetAngleUnits(int hSession, out int units);

        /// <summary>
        /// The _2 variant adds color and style at creation. The returned id is what
        /// AeccPoint_SetColor, SetStyle, GetPointNumberAsString and AeccPoint_Get take.
        /// </summary>
        Int64 AeccPoint_Create(int hSession, string point_name, string layer_name, string description, double n, double e, double h);
        Int64 AeccPoint_Create_2(int hSession, string point_name, string layer_name, string description, double n, double e, double h, int color, int style);
        void AeccPoint_SetColor(int hSession, Int64 id, int color);
        void AeccPoint_SetStyle(int hSession, Int64 id, int style);
        string AeccPoint_GetPointNumberAsString(int hSession, Int64 id);
        /// <summary>
        /// The enumerator is passed out rather than returned; the ids it yields are what
        /// AeccPoint_Get takes as its handle.
        /// </summary>
        void AeccPoint_GetObjectIdCollection(int hSession, out IEnumerator array);
        void AeccPoint_Get(int hSession, Int64 handle, out string name, out string layer_name, out double n, out double e, out double h, out string raw_description);

        Int64 Point_Create(int hSession, string layer_name, double n, double e, double h);
        void Point_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Point_Get(int hSession, Int64 handle, out string name, out string layer_name, out double n, out double e, out double h, out int color);

        Int64 CarlsonPointBlock_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, string elevation, string code_record);
        void CarlsonPointBlock_CreateDefinitions(int hSession);
        Int64 TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h);

        Int64 PointSymbol_Create(int hSession, string name, string code_name, double n, double e, double h, int symbol_color, int symbol_type);
        void PointSymbol_CreateDefinitions(int hSession);
        void PointStyle_CreateDefinitions(int hSession);

        /// <summary>
        /// The Int64 from either create call is the id that Polyline_AddPoint takes. Each added
        /// point carries its own bulge with n, e and h.
        /// </summary>
        Int64 Polyline_Create(int hSession, string name, string layer_name, string code_name, bool use3d);
        Int64 Polyline_Create_2(int hSession, string name, string layer_name, string code_name, int color, int style, int width, bool use3d);
        Int64 Polyline_AddPoint(int hSession, Int64 id, double n, double e, double h, double bulge);
        void Polyline_SetColor(int hSession, Int64 id, int color);
        void Polyline_SetStyle(int hSession, Int64 id, int style);
        void Polyline_SetWidth(int hSession, Int64 id, int width);
        void Polyline_GetObjectIdCollection(int hSession, out IEnumerator array);
        /// <summary>
        /// point_count and is3d from Polyline_Get are what the caller feeds into Polyline_GetPoint
        /// as the point_id range and the is3d flag.
        /// </summary>
        void Polyline_Get(int hSession, Int64 handle, out string name, out string layer_name, out int color, out int style, out int width, out bool is3d, out bool is_closed, out int point_count);
        void Polyline_GetPoint(int hSession, Int64 id, int point_id, bool is3d, out double n, out double e, out double h, out double bulge);

        void Line_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Line_Get(int hSession, Int64 id, out string name, out string layer_name, out double start_n, out double start_e, out double start_h, out double end_n, out double end_e, out double end_h, out int color, out int style, out int width);

        /// <summary>
        /// COM has no overloading, so the type library gives the second Arc_Create and
        /// Circle_Create another exported name. The other groups avoid this with explicit _2 names.
        /// </summary>
        Int64 Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle);
        Int64 Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width);
        void Arc_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Arc_Get(int hSession, Int64 id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double start_angle, out double end_angle, out double radius, out int color, out int style, out int width);

        Int64 Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius);
        Int64 Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, int color, int style, int width); 
        void Circle_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Circle_Get(int hSession, Int64 id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double radius, out int color, out int style, out int width);

        /// <summary>
        /// Returns the block's id and also passes out hLine as a second id for the line it builds.
        /// </summary>
        Int64 TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, bool use3d, out Int64 hLine);
        Int64 TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style, int width, bool use3d, out Int64 hLine);
        Int64 TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out Int64 hLine);
        Int64 TopsurvCircleBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, int color, int style, int width, out Int64 hLine);

        Int64 Layer_Create(int hSession, string name);
        Int64 Layer_Create_2(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency);
        void Layer_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Layer_Get(int hSession, Int64 layer_id, out string name, out int color, out int line_style, out int line_width, out int point_symbol, out int area_fill_style, out int area_transparency, out bool is_hidden);

        Int64 Surface_Create(int hSession, string name, string layer_name);
        /// <summary>
        /// The points to add are named by pt_first and pt_last as strings, not by ids.
        /// </summary>
        void Surface_AddPoints(int hSession, Int64 id, string pt_first, string pt_last);
        void Surface_GetObjectIdCollection(int hSession, out IEnumerator array);
        /// <summary>
        /// vertex_count bounds the vertex_id of Surface_GetVertex; Surface_GetVertices returns
        /// every vertex in one call instead.
        /// </summary>
        void Surface_Get(int hSession, Int64 id, out string name, out string layer_name, out int vertex_count);
        void Surface_GetVertex(int hSession, Int64 id, int vertex_id, out double n, out double e, out double h);
        SelvatroToCivil3DPlugin.TinSurfaceVertex[] Surface_GetVertices(int hSession, Int64 id);

        Int64 PolyFaceMesh_Create(int hSession, string layer_name);
        Int64 PolyFaceMesh_AddVertex(int hSession, Int64 mesh_id, double n, double e, double h);
        /// <summary>
        /// Vertex references are Int16 although AddVertex returns an Int64. So a face can only name
        /// vertex numbers up to 32767, and reading a face back uses the same four Int16 slots.
        /// </summary>
        Int64 PolyFaceMesh_AddTriangle(int hSession, Int64 mesh_id, Int16 v0, Int16 v1, Int16 v2, Int16 v3);
        void PolyFaceMesh_GetObjectIdCollection(int hSession, out IEnumerator array);
        void PolyFaceMesh_Get(int hSession, Int64 mesh_id, out string name, out string layer_name, out int vertex_count, out int face_count, out int color);
        void PolyFaceMesh_GetVertex(int hSession, Int64 mesh_id, int vertex_id, out double n, out double e, out double h);
        void PolyFaceMesh_GetFace(int hSession, Int64 mesh_id, int face_id, out Int16 v0, out Int16 v1, out Int16 v2, out Int16 v3);

        void Face3D_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Face3D_Get(int hSession, Int64 face_id, out string name, out string layer_name, out int color);
        void Face3D_GetVertex(int hSession, Int64 face_id, Int16 vertex_id, out double n, out double e, out double h);

        Int64 Alignment_Create(int hSession, string name, string layer_name);
        Int64 Corridor_Create(int hSession, string name, string layer_name);

        /// <summary>
        /// The Int64 returned here is the hAttributeDefinition that Attributes_CreateAttribute
        /// takes together with a block reference id.
        /// </summary>
        Int64 Attributes_CreateAttributeDefinition(int hSession, Int64 hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible);
        Int64 Attributes_CreateAttribute(int hSession, Int64 hBlockReference, Int64 hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h);

        Int64 Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos, int color);
        void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h);
        void Text_GetObjectIdCollection(int hSession, out IEnumerator array);
        void Text_Get(int hSession, Int64 id, out string text, out string layer_name, out double n, out double e, out double h, out double text_height, out double rotation_angle, out int insertion_style, out int color);

        void Exchange_ExportLandXML(int hSession, string sFileName);
        void Exchange_ImportLandXML(int hSession, string sFileName);

        /// <summary>
        /// Maps a block reference id to the id of its block, which is the form
        /// Attributes_CreateAttributeDefinition takes as hBlock.
        /// </summary>
        Int64 Utility_GetBlockIdFromBlockReference(int hSession, Int64 hBlockReference);
        void Utility_Regen(int hSession);
        /// <summary>
        /// The three flag getters need no session and return 32-bit values.
        /// </summary>
        int Utility_GetByLayerFlag32();
        int Utility_GetByCodeFlag32();
        int Utility_GetByMask32();
    }
}
