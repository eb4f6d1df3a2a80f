// Stand-in for the Selvatro plug-in as loaded in AutoCAD Civil 3D 2015, which is not started:
// the objects that AutoCAD hands out for the plug-in's two ProgIDs, working on the in-memory Drawing.
// Members that no wrapper calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using PellaNex;
using SelvatroToCivil3DPlugin;

namespace SelvatroToCivil3DPlugin2015
{
    public class CSelvatroToCivil3DImportExportPluginImpl2015 : ISelvatroToCivil3DAPI
    {
        // flag bits above a 24-bit RGB color
        public const int ByLayerFlag = 0x01000000;
        public const int ByCodeFlag = 0x02000000;
        public const int SymbolTypeCount = 8;

        /*********************************/
        /*    Application and Session    */
        /*********************************/

        public bool Application_Initialize() => throw new NotSupportedException();
        public void Application_ZoomExtents() => throw new NotSupportedException();
        public int Application_GetDrawingsCount() => throw new NotSupportedException();
        public void Application_GetDrawingName(int iDrawing, out string sName, out bool bCurrent) => throw new NotSupportedException();
        public bool Application_HasDrawing(string sName) => throw new NotSupportedException();
        public void Application_IsAcadApplicationActive(out bool bActive, out bool bAeccSupport) => throw new NotSupportedException();
        public void Application_SetTopmost() => throw new NotSupportedException();
        public long Application_GetWindowHandle() => throw new NotSupportedException();

        public int Session_Open(string documentName) => throw new NotSupportedException();
        public void Session_Close(int hSession) => throw new NotSupportedException();
        public void Session_OpenDocumentLock(int hSession) => throw new NotSupportedException();
        public void Session_CloseDocumentLock(int hSession) => throw new NotSupportedException();
        public void Session_OpenTransaction(int hSession) => throw new NotSupportedException();
        public void Session_CloseTransaction(int hSession) => throw new NotSupportedException();

        /*********************************/
        /*          Settings             */
        /*********************************/

        public void Settings_SetDistanceUnits(int hSession, int units) => Drawing.DistanceUnits = units;
        public void Settings_SetAngleUnits(int hSession, int units) => Drawing.AngleUnits = units;
        public void GlobalSettings_SetTextSize(int hSession, double text_size) => Drawing.TextSize = text_size;
        public void Settings_GetDistanceUnits(int hSession, out int units) => units = Drawing.DistanceUnits;
        public void Settings_GetAngleUnits(int hSession, out int units) => units = Drawing.AngleUnits;

        /*********************************/
        /*          Points               */
        /*********************************/

        public long AeccPoint_Create(int hSession, string point_name, string layer_name, string description, double n, double e, double h)
            => AeccPoint_Create_2(hSession, point_name, layer_name, description, n, e, h, 0, 0);

        public long AeccPoint_Create_2(int hSession, string point_name, string layer_name, string description, double n, double e, double h, int color, int style)
            => Drawing.Add(new Entity { Kind = "AeccPoint", Name = point_name, Layer = layer_name, Code = description, N = n, E = e, H = h,
                Color = color, Style = style, Number = ++Drawing.LastPointNumber });

        public void AeccPoint_SetColor(int hSession, long id, int color) => Drawing.Get(id, "AeccPoint").Color = color;
        public void AeccPoint_SetStyle(int hSession, long id, int style) => Drawing.Get(id, "AeccPoint").Style = style;
        public string AeccPoint_GetPointNumberAsString(int hSession, long id) => Drawing.Get(id, "AeccPoint").Number.ToString();
        public void AeccPoint_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void AeccPoint_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out string raw_description) => throw new NotSupportedException();

        public long Point_Create(int hSession, string layer_name, double n, double e, double h)
            => Drawing.Add(new Entity { Kind = "Point", Layer = layer_name, N = n, E = e, H = h });

        public void Point_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Point_Get(int hSession, long handle, out string name, out string layer_name, out double n, out double e, out double h, out int color) => throw new NotSupportedException();

        /*********************************/
        /*      Point blocks, symbols    */
        /*********************************/

        public long CarlsonPointBlock_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, string elevation, string code_record)
            => Drawing.Add(new Entity { Kind = "BlockReference", Block = Drawing.Definitions["CARLSON_POINT"], Name = name, Layer = layer_name, Code = code_name,
                N = n, E = e, H = h, Attributes = { ["NAME"] = name, ["ELEVATION"] = elevation, ["CODE"] = code_record } });

        public void CarlsonPointBlock_CreateDefinitions(int hSession) => Drawing.Definition("Block", "CARLSON_POINT");

        public long TopsurvPointBlock_Create(int hSession, string name, string layer_name, double n, double e, double h)
            => Insert("TOPSURV_POINT", name, layer_name, n, e, h);

        public long PointSymbol_Create(int hSession, string name, string code_name, double n, double e, double h, int symbol_color, int symbol_type)
            => Drawing.Add(new Entity { Kind = "BlockReference", Block = Drawing.Definitions["POINT_SYMBOL_" + symbol_type], Name = name, Code = code_name,
                N = n, E = e, H = h, Color = symbol_color });

        public void PointSymbol_CreateDefinitions(int hSession)
        {
            for (int symbol_type = 0; symbol_type < SymbolTypeCount; symbol_type++)
            {
                Drawing.Definition("Block", "POINT_SYMBOL_" + symbol_type);
            }
        }

        public void PointStyle_CreateDefinitions(int hSession)
        {
            for (int symbol_type = 0; symbol_type < SymbolTypeCount; symbol_type++)
            {
                Drawing.Definition("PointStyle", "POINT_STYLE_" + symbol_type);
            }
        }

        /*********************************/
        /*          Polylines            */
        /*********************************/

        public long Polyline_Create(int hSession, string name, string layer_name, string code_name, bool use3d)
            => Polyline_Create_2(hSession, name, layer_name, code_name, 0, 0, 0, use3d);

        public long Polyline_Create_2(int hSession, string name, string layer_name, string code_name, int color, int style, int width, bool use3d)
            => Drawing.Add(new Entity { Kind = "Polyline", Name = name, Layer = layer_name, Code = code_name, Color = color, Style = style, Width = width, Is3d = use3d });

        public long Polyline_AddPoint(int hSession, long id, double n, double e, double h, double bulge)
        {
            Entity polyline = Drawing.Get(id, "Polyline");
            polyline.Vertices.Add(new[] { n, e, h, bulge });
            return polyline.Vertices.Count;
        }

        public void Polyline_SetColor(int hSession, long id, int color) => Drawing.Get(id, "Polyline").Color = color;
        public void Polyline_SetStyle(int hSession, long id, int style) => Drawing.Get(id, "Polyline").Style = style;
        public void Polyline_SetWidth(int hSession, long id, int width) => Drawing.Get(id, "Polyline").Width = width;
        public void Polyline_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Polyline_Get(int hSession, long handle, out string name, out string layer_name, out int color, out int style, out int width, out bool is3d, out bool is_closed, out int point_count) => throw new NotSupportedException();
        public void Polyline_GetPoint(int hSession, long id, int point_id, bool is3d, out double n, out double e, out double h, out double bulge) => throw new NotSupportedException();

        public void Line_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Line_Get(int hSession, long id, out string name, out string layer_name, out double start_n, out double start_e, out double start_h, out double end_n, out double end_e, out double end_h, out int color, out int style, out int width) => throw new NotSupportedException();

        /*********************************/
        /*       Arcs and circles        */
        /*********************************/

        public long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle)
            => Arc_Create(hSession, name, layer_name, code_name, n, e, h, radius, startAngle, endAngle, 0, 0, 0);

        public long Arc_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width)
            => Drawing.Add(new Entity { Kind = "Arc", Name = name, Layer = layer_name, Code = code_name, N = n, E = e, H = h, Radius = radius,
                StartAngle = startAngle, EndAngle = endAngle, Color = color, Style = style, Width = width });

        public void Arc_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Arc_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double start_angle, out double end_angle, out double radius, out int color, out int style, out int width) => throw new NotSupportedException();

        public long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius)
            => Circle_Create(hSession, name, layer_name, code_name, n, e, h, radius, 0, 0, 0);

        public long Circle_Create(int hSession, string name, string layer_name, string code_name, double n, double e, double h, double radius, int color, int style, int width)
            => Drawing.Add(new Entity { Kind = "Circle", Name = name, Layer = layer_name, Code = code_name, N = n, E = e, H = h, Radius = radius,
                Color = color, Style = style, Width = width });

        public void Circle_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Circle_Get(int hSession, long id, out string name, out string layer_name, out double center_n, out double center_e, out double center_h, out double radius, out int color, out int style, out int width) => throw new NotSupportedException();

        /*********************************/
        /*          Line blocks          */
        /*********************************/

        public long TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, bool use3d, out long hLine)
            => TopsurvPolylineBlock_Create(hSession, name, layer_name, n, e, h, 0, 0, 0, use3d, out hLine);

        public long TopsurvPolylineBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, int color, int style, int width, bool use3d, out long hLine)
        {
            hLine = Polyline_Create_2(hSession, name, layer_name, "", color, style, width, use3d);
            return Insert("TOPSURV_POLYLINE", name, layer_name, n, e, h, hLine);
        }

        public long TopsurvArcBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, double startAngle, double endAngle, int color, int style, int width, out long hLine)
        {
            hLine = Arc_Create(hSession, name, layer_name, "", n, e, h, radius, startAngle, endAngle, color, style, width);
            return Insert("TOPSURV_ARC", name, layer_name, n, e, h, hLine);
        }

        public long TopsurvCircleBlock_Create(int hSession, string name, string layer_name, double n, double e, double h, double radius, int color, int style, int width, out long hLine)
        {
            hLine = Circle_Create(hSession, name, layer_name, "", n, e, h, radius, color, style, width);
            return Insert("TOPSURV_CIRCLE", name, layer_name, n, e, h, hLine);
        }

        // a reference to the block definition of that name (made on first use), holding the members given
        private static long Insert(string block_name, string name, string layer_name, double n, double e, double h, params long[] members)
        {
            return Drawing.Add(new Entity { Kind = "BlockReference", Block = Drawing.Definition("Block", block_name), Name = name, Layer = layer_name,
                N = n, E = e, H = h, Members = new List<long>(members) });
        }

        /*********************************/
        /*             Layers            */
        /*********************************/

        public long Layer_Create(int hSession, string name) => Drawing.Named(Drawing.Layers, "Layer", name);

        public long Layer_Create_2(int hSession, string name, int color, int line_style, int line_width, int point_symbol, int area_fill_style, int area_transparency)
        {
            long id = Layer_Create(hSession, name);
            Entity layer = Drawing.Get(id, "Layer");
            layer.Color = color;
            layer.Style = line_style;
            layer.Width = line_width;
            layer.PointSymbol = point_symbol;
            layer.FillStyle = area_fill_style;
            layer.Transparency = area_transparency;
            return id;
        }

        public void Layer_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Layer_Get(int hSession, long layer_id, out string name, out int color, out int line_style, out int line_width, out int point_symbol, out int area_fill_style, out int area_transparency, out bool is_hidden) => throw new NotSupportedException();

        /*********************************/
        /*            Surfaces           */
        /*********************************/

        public long Surface_Create(int hSession, string name, string layer_name)
            => Drawing.Add(new Entity { Kind = "Surface", Name = name, Layer = layer_name });

        // takes in the COGO points numbered pt_first to pt_last
        public void Surface_AddPoints(int hSession, long id, string pt_first, string pt_last)
        {
            Entity surface = Drawing.Get(id, "Surface");
            int first = int.Parse(pt_first);
            int last = int.Parse(pt_last);
            foreach (var pair in Drawing.Entities)
            {
                if (pair.Value.Kind == "AeccPoint" && pair.Value.Number >= first && pair.Value.Number <= last)
                {
                    surface.Members.Add(pair.Key);
                }
            }
        }

        public void Surface_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Surface_Get(int hSession, long id, out string name, out string layer_name, out int vertex_count) => throw new NotSupportedException();
        public void Surface_GetVertex(int hSession, long id, int vertex_id, out double n, out double e, out double h) => throw new NotSupportedException();
        public TinSurfaceVertex[] Surface_GetVertices(int hSession, long id) => throw new NotSupportedException();

        /*********************************/
        /*         PolyFaceMeshes        */
        /*********************************/

        public long PolyFaceMesh_Create(int hSession, string layer_name)
            => Drawing.Add(new Entity { Kind = "PolyFaceMesh", Layer = layer_name });

        public long PolyFaceMesh_AddVertex(int hSession, long mesh_id, double n, double e, double h)
        {
            Entity mesh = Drawing.Get(mesh_id, "PolyFaceMesh");
            mesh.Vertices.Add(new[] { n, e, h });
            return mesh.Vertices.Count;
        }

        // corners are 1-based vertex numbers, negative for an invisible edge; v3 is 0 where there is no fourth corner
        public long PolyFaceMesh_AddTriangle(int hSession, long mesh_id, short v0, short v1, short v2, short v3)
        {
            Entity mesh = Drawing.Get(mesh_id, "PolyFaceMesh");
            short[] face = { v0, v1, v2, v3 };
            for (int i = 0; i < face.Length; i++)
            {
                int vertex = Math.Abs((int)face[i]);
                if (vertex > mesh.Vertices.Count || (vertex == 0 && i < 3))
                {
                    throw new ArgumentOutOfRangeException("v" + i, face[i], "the mesh has " + mesh.Vertices.Count + " vertices");
                }
            }

            mesh.Faces.Add(face);
            return mesh.Faces.Count;
        }

        public void PolyFaceMesh_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void PolyFaceMesh_Get(int hSession, long mesh_id, out string name, out string layer_name, out int vertex_count, out int face_count, out int color) => throw new NotSupportedException();
        public void PolyFaceMesh_GetVertex(int hSession, long mesh_id, int vertex_id, out double n, out double e, out double h) => throw new NotSupportedException();
        public void PolyFaceMesh_GetFace(int hSession, long mesh_id, int face_id, out short v0, out short v1, out short v2, out short v3) => throw new NotSupportedException();

        public void Face3D_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Face3D_Get(int hSession, long face_id, out string name, out string layer_name, out int color) => throw new NotSupportedException();
        public void Face3D_GetVertex(int hSession, long face_id, short vertex_id, out double n, out double e, out double h) => throw new NotSupportedException();

        /*********************************/
        /*     Alignments, corridors     */
        /*********************************/

        public long Alignment_Create(int hSession, string name, string layer_name)
            => Drawing.Add(new Entity { Kind = "Alignment", Name = name, Layer = layer_name });

        public long Corridor_Create(int hSession, string name, string layer_name)
            => Drawing.Add(new Entity { Kind = "Corridor", Name = name, Layer = layer_name });

        /*********************************/
        /*          Attributes           */
        /*********************************/

        public long Attributes_CreateAttributeDefinition(int hSession, long hBlock, string attr_name, string tag_name, string attr_value, double n, double e, double h, string layer_name, int nAttr, bool bVisible)
        {
            Entity block = Drawing.Get(hBlock, "Block");
            long id = Drawing.Add(new Entity { Kind = "AttributeDefinition", Name = attr_name, Tag = tag_name, Text = attr_value, N = n, E = e, H = h,
                Layer = layer_name, Number = nAttr, Visible = bVisible });
            block.Members.Add(id);
            return id;
        }

        public long Attributes_CreateAttribute(int hSession, long hBlockReference, long hAttributeDefinition, string attr_tag, string attr_value, double n, double e, double h)
        {
            Entity reference = Drawing.Get(hBlockReference, "BlockReference");
            Entity definition = Drawing.Get(hAttributeDefinition, "AttributeDefinition");
            reference.Attributes[attr_tag] = attr_value;
            return Drawing.Add(new Entity { Kind = "Attribute", Name = definition.Name, Tag = attr_tag, Text = attr_value, N = n, E = e, H = h,
                Layer = reference.Layer, Block = hBlockReference, Visible = definition.Visible });
        }

        /*********************************/
        /*             Text              */
        /*********************************/

        public long Text_Write(int hSession, string layer_name, string text, double n, double e, double h, int nPos, int color)
            => Drawing.Add(new Entity { Kind = "Text", Layer = layer_name, Text = text, N = n, E = e, H = h, Style = nPos, Color = color });

        public void Text_WriteInfoText(int hSession, string name, string elevation, string codestyle, string attributes, double n, double e, double h)
            => Drawing.Add(new Entity { Kind = "InfoText", Name = name, Text = string.Join("\n", name, elevation, codestyle, attributes), N = n, E = e, H = h });

        public void Text_GetObjectIdCollection(int hSession, out IEnumerator array) => throw new NotSupportedException();
        public void Text_Get(int hSession, long id, out string text, out string layer_name, out double n, out double e, out double h, out double text_height, out double rotation_angle, out int insertion_style, out int color) => throw new NotSupportedException();

        public void Exchange_ExportLandXML(int hSession, string sFileName) => throw new NotSupportedException();
        public void Exchange_ImportLandXML(int hSession, string sFileName) => throw new NotSupportedException();

        /*********************************/
        /*           Utilities           */
        /*********************************/

        public long Utility_GetBlockIdFromBlockReference(int hSession, long hBlockReference) => Drawing.Get(hBlockReference, "BlockReference").Block;
        public void Utility_Regen(int hSession) => Drawing.Regens++;
        public int Utility_GetByLayerFlag32() => ByLayerFlag;
        public int Utility_GetByCodeFlag32() => ByCodeFlag;
        public int Utility_GetByMask32() => ByLayerFlag | ByCodeFlag;
    }

    // the plug-in's settings object: the same interface, over the same drawing
    public class CSelvatroToCivil3DSettingsImpl2015 : CSelvatroToCivil3DImportExportPluginImpl2015
    {
    }
}
