using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using PellaNex;
using SelvatroToCivil3DPlugin2015;
using Xunit;

// the stand-in drawing is one static state
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PellaNex.Tests
{
    public class WrapperTests
    {
        private const int hSession = 1;

        [Fact]
        public void Units_and_text_size_are_kept()
        {
            // The settings wrapper writes into the static Drawing, and the two getters read the
            // values back. Getting 2 and 3 back shows the values pass through unchanged in both
            // directions.
            CSelvatroCivil3DSettingsWrapper.Settings_SetDistanceUnits(hSession, 2);
            CSelvatroCivil3DSettingsWrapper.Settings_SetAngleUnits(hSession, 3);
            CSelvatroCivil3DSettingsWrapper.GlobalSettings_SetTextSize(hSession, 2.5);
            CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out int distance_units);
            CSelvatroCivil3DSettingsWrapper.Settings_GetAngleUnits(hSession, out int angle_units);

            Assert.Equal(2, distance_units);
            Assert.Equal(3, angle_units);
            // There is no text-size getter among the calls used here, so the value is read from
            // Drawing.TextSize directly.
            Assert.Equal(2.5, Drawing.TextSize);
        }

        [Fact]
        public void Layers_are_made_once_a_name_with_their_properties()
        {
            // Drawing.Named keys layers by name, so a second Layer_Create with TOPO or WALLS
            // returns the existing id instead of adding a layer. Ids start at 1 because
            // Drawing.Add uses the entity count plus one, which is why 0 can never be a valid id.
            long topo = CSelvatroCivil3DExportWrapper.Layer_Create(hSession, "TOPO");
            long walls = CSelvatroCivil3DExportWrapper.Layer_Create(hSession, "WALLS", 5, 2, 3, 4, 1, 50);

            Assert.NotEqual(0, topo);
            Assert.NotEqual(topo, walls);
            Assert.Equal(topo, CSelvatroCivil3DExportWrapper.Layer_Create(hSession, "TOPO"));
            Assert.Equal(walls, CSelvatroCivil3DExportWrapper.Layer_Create(hSession, "WALLS"));
            // The later plain Layer_Create for WALLS only looks the name up. The six values set by
            // the long overload are therefore still in place.
            Entity layer = Drawing.Get(walls, "Layer");
            Assert.Equal(new[] { 5, 2, 3, 4, 1, 50 },
                new[] { layer.Color, layer.Style, layer.Width, layer.PointSymbol, layer.FillStyle, layer.Transparency });
        }

        [Fact]
        public void Cogo_points_are_numbered_in_order_with_their_values()
        {
            // Point numbers come from Drawing.LastPointNumber, which earlier tests may already
            // have raised. The test takes the first number as it is and checks only that the
            // second is one higher, e.g. P1 numbered 5 means P2 must report 6.
            long first = CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, "P1", "POINTS", "TREE", 100, 200, 10);
            long second = CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, "P2", "POINTS", "ROCK", 1, 2, 3, 4, 5);
            // The short overload gave this point color 0 and style 0. These setters must replace
            // them with 7 and 6, while the long overload's 4 and 5 reach the second point
            // directly.
            CSelvatroCivil3DExportWrapper.AeccPoint_SetColor(hSession, first, 7);
            CSelvatroCivil3DExportWrapper.AeccPoint_SetStyle(hSession, first, 6);

            int number = int.Parse(CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, first));
            Assert.Equal((number + 1).ToString(), CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, second));
            Entity point = Drawing.Get(first, "AeccPoint");
            Assert.Equal(("P1", "POINTS", "TREE", 100.0, 200.0, 10.0, 7, 6),
                (point.Name, point.Layer, point.Code, point.N, point.E, point.H, point.Color, point.Style));
            point = Drawing.Get(second, "AeccPoint");
            Assert.Equal(("ROCK", 4, 5), (point.Code, point.Color, point.Style));
        }

        [Fact]
        public void Drawing_point_arrives_on_its_layer()
        {
            // A plain drawing point of kind Point, not a COGO point: it has no name and takes no
            // point number.
            long id = CSelvatroCivil3DExportWrapper.Point_Create(hSession, "MARKS", 1, 2, 3);

            Entity point = Drawing.Get(id, "Point");
            Assert.Equal(("MARKS", 1.0, 2.0, 3.0), (point.Layer, point.N, point.E, point.H));
        }

        [Fact]
        public void Polylines_take_vertices_and_properties()
        {
            // The short overload creates the polyline with color, style and width 0. The long one
            // carries 3, 4 and 5 and the 3D flag.
            long fence = CSelvatroCivil3DExportWrapper.Polyline_Create(hSession, "L1", "LINES", "FENCE", false);
            long wall = CSelvatroCivil3DExportWrapper.Polyline_Create(hSession, "L2", "LINES", "WALL", 3, 4, 5, true);

            // Polyline_AddPoint returns the vertex count after the append, so it gives 1 and then
            // 2. Each vertex is stored as an array of north, east, height and bulge.
            Assert.Equal(1, CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, fence, 1, 2, 3, 0));
            Assert.Equal(2, CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, fence, 4, 5, 6, 0.5));
            CSelvatroCivil3DExportWrapper.Polyline_SetColor(hSession, fence, 1);
            CSelvatroCivil3DExportWrapper.Polyline_SetStyle(hSession, fence, 2);
            CSelvatroCivil3DExportWrapper.Polyline_SetWidth(hSession, fence, 3);
            Entity line = Drawing.Get(fence, "Polyline");
            Assert.Equal(new[] { 4, 5, 6, 0.5 }, line.Vertices[1]);
            Assert.Equal((1, 2, 3, false), (line.Color, line.Style, line.Width, line.Is3d));
            line = Drawing.Get(wall, "Polyline");
            Assert.Equal(("WALL", 3, 4, 5, true), (line.Code, line.Color, line.Style, line.Width, line.Is3d));
        }

        [Fact]
        public void Arcs_and_circles_arrive_with_their_geometry()
        {
            // The short Arc_Create and Circle_Create overloads pass 0 for color, style and width.
            // The long ones carry 6, 7, 8 and 9, 10, 11 through unchanged.
            long arc = CSelvatroCivil3DExportWrapper.Arc_Create(hSession, "A1", "ARCS", "CURB", 1, 2, 3, 4, 0.5, 1.5);
            long styled_arc = CSelvatroCivil3DExportWrapper.Arc_Create(hSession, "A2", "ARCS", "CURB", 1, 2, 3, 4, 0.5, 1.5, 6, 7, 8);
            long circle = CSelvatroCivil3DExportWrapper.Circle_Create(hSession, "C1", "CIRCLES", "WELL", 5, 6, 7, 2);
            long styled_circle = CSelvatroCivil3DExportWrapper.Circle_Create(hSession, "C2", "CIRCLES", "WELL", 5, 6, 7, 2, 9, 10, 11);

            Entity entity = Drawing.Get(arc, "Arc");
            Assert.Equal(("ARCS", 1.0, 2.0, 3.0, 4.0, 0.5, 1.5), (entity.Layer, entity.N, entity.E, entity.H, entity.Radius, entity.StartAngle, entity.EndAngle));
            entity = Drawing.Get(styled_arc, "Arc");
            Assert.Equal((4.0, 6, 7, 8), (entity.Radius, entity.Color, entity.Style, entity.Width));
            entity = Drawing.Get(circle, "Circle");
            Assert.Equal(("CIRCLES", 5.0, 6.0, 7.0, 2.0), (entity.Layer, entity.N, entity.E, entity.H, entity.Radius));
            entity = Drawing.Get(styled_circle, "Circle");
            Assert.Equal((2.0, 9, 10, 11), (entity.Radius, entity.Color, entity.Style, entity.Width));
        }

        [Fact]
        public void Surface_takes_in_the_points_of_the_numbers_given()
        {
            // The four COGO points get consecutive numbers, and points from earlier tests all have
            // lower ones. The numbers of points[0] and points[2] are passed as strings, and the
            // range is inclusive. So only points 0, 1 and 2 join the surface: the older points
            // fall below the range and points[3] lies one above it.
            long[] points = new long[4];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, "S" + i, "SURVEY", "GROUND", i, i, i);
            }
            long surface = CSelvatroCivil3DExportWrapper.Surface_Create(hSession, "EG", "SURFACES");

            CSelvatroCivil3DExportWrapper.Surface_AddPoints(hSession, surface,
                CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, points[0]),
                CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, points[2]));

            Assert.Equal(points[..3], Drawing.Get(surface, "Surface").Members);
        }

        [Fact]
        public void Polyface_mesh_counts_vertices_and_faces()
        {
            long mesh = CSelvatroCivil3DExportWrapper.PolyFaceMesh_Create(hSession, "MESH");

            // Each AddVertex returns the new vertex count, which is also the 1-based number that
            // face corners use to refer to that vertex.
            Assert.Equal(1, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddVertex(hSession, mesh, 0, 0, 1));
            Assert.Equal(2, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddVertex(hSession, mesh, 0, 1, 2));
            Assert.Equal(3, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddVertex(hSession, mesh, 1, 0, 3));
            // The corners are 1, 2 and -3 with 0 for the missing fourth corner. The negative sign
            // marks an invisible edge and is stored as given, not made positive.
            Assert.Equal(1, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddTriangle(hSession, mesh, 1, 2, -3, 0));
            Assert.Equal(new short[] { 1, 2, -3, 0 }, Drawing.Get(mesh, "PolyFaceMesh").Faces[0]);
        }

        [Fact]
        public void Alignment_and_corridor_arrive_with_name_and_layer()
        {
            long alignment = CSelvatroCivil3DExportWrapper.Alignment_Create(hSession, "CL", "ROAD");
            long corridor = CSelvatroCivil3DExportWrapper.Corridor_Create(hSession, "MAIN", "ROAD");

            Assert.Equal(("CL", "ROAD"), (Drawing.Get(alignment, "Alignment").Name, Drawing.Get(alignment, "Alignment").Layer));
            Assert.Equal(("MAIN", "ROAD"), (Drawing.Get(corridor, "Corridor").Name, Drawing.Get(corridor, "Corridor").Layer));
        }

        [Fact]
        public void Point_blocks_insert_their_definitions()
        {
            // TopsurvPointBlock_Create needs no prior call, because Insert makes the TOPSURV_POINT
            // definition on first use. CarlsonPointBlock_Create instead reads
            // Definitions["CARLSON_POINT"] with the indexer, which throws if
            // CarlsonPointBlock_CreateDefinitions has not run first, so the order of these two
            // calls matters.
            long topsurv = CSelvatroCivil3DExportWrapper.TopsurvPointBlock_Create(hSession, "T1", "BLOCKS", 1, 2, 3);
            CSelvatroCivil3DExportWrapper.CarlsonPointBlock_CreateDefinitions(hSession);
            // The name, elevation text and code record fill the NAME, ELEVATION and CODE
            // attributes. The code name TREE goes to the reference's Code.
            long carlson = CSelvatroCivil3DExportWrapper.CarlsonPointBlock_Create(hSession, "C1", "BLOCKS", "TREE", 4, 5, 6, "6.00", "TREE OAK");

            Assert.Equal(Drawing.Definitions["TOPSURV_POINT"], Drawing.Get(topsurv, "BlockReference").Block);
            Entity reference = Drawing.Get(carlson, "BlockReference");
            Assert.Equal(Drawing.Definitions["CARLSON_POINT"], reference.Block);
            Assert.Equal(("C1", "6.00", "TREE OAK", "TREE", 6.0),
                (reference.Attributes["NAME"], reference.Attributes["ELEVATION"], reference.Attributes["CODE"], reference.Code, reference.H));
        }

        [Fact]
        public void Point_symbol_inserts_the_definition_of_its_type()
        {
            // Makes POINT_SYMBOL_0 through POINT_SYMBOL_7 and POINT_STYLE_0 through POINT_STYLE_7
            // in the same Definitions dictionary. The styles are entities of kind PointStyle, not
            // Block. Symbol type 3 then selects POINT_SYMBOL_3.
            CSelvatroCivil3DExportWrapper.PointSymbol_CreateDefinitions(hSession);
            CSelvatroCivil3DExportWrapper.PointStyle_CreateDefinitions(hSession);
            long symbol = CSelvatroCivil3DExportWrapper.PointSymbol_Create(hSession, "S1", "TREE", 1, 2, 3, 5, 3);

            Entity reference = Drawing.Get(symbol, "BlockReference");
            Assert.Equal(("POINT_SYMBOL_3", 5), (Drawing.Get(reference.Block, "Block").Name, reference.Color));
            Assert.Equal("PointStyle", Drawing.Entities[Drawing.Definitions["POINT_STYLE_3"]].Kind);
        }

        [Fact]
        public void Line_blocks_hand_out_the_line_they_hold()
        {
            // Each Topsurv line block first creates its own polyline, arc or circle and hands that
            // id out through the out parameter. It then inserts a block reference whose Members
            // hold exactly that one id. The handed-out polyline is an ordinary one, so vertices
            // can still be added to it.
            long polyline_block = CSelvatroCivil3DExportWrapper.TopsurvPolylineBlock_Create(hSession, "B1", "BLOCKS", 1, 2, 3, true, out long polyline);
            CSelvatroCivil3DExportWrapper.TopsurvPolylineBlock_Create(hSession, "B2", "BLOCKS", 1, 2, 3, 4, 5, 6, false, out long styled_polyline);
            long arc_block = CSelvatroCivil3DExportWrapper.TopsurvArcBlock_Create(hSession, "B3", "BLOCKS", 1, 2, 3, 4, 0, 1, 5, 6, 7, out long arc);
            long circle_block = CSelvatroCivil3DExportWrapper.TopsurvCircleBlock_Create(hSession, "B4", "BLOCKS", 1, 2, 3, 4, 5, 6, 7, out long circle);

            Assert.Equal(1, CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, polyline, 1, 2, 3, 0));
            Assert.Equal(new[] { polyline }, Drawing.Get(polyline_block, "BlockReference").Members);
            Entity styled = Drawing.Get(styled_polyline, "Polyline");
            Assert.Equal((4, 5, 6), (styled.Color, styled.Style, styled.Width));
            Assert.Equal(new[] { arc }, Drawing.Get(arc_block, "BlockReference").Members);
            Assert.Equal(4.0, Drawing.Get(arc, "Arc").Radius);
            Assert.Equal(new[] { circle }, Drawing.Get(circle_block, "BlockReference").Members);
            Assert.Equal(4.0, Drawing.Get(circle, "Circle").Radius);
        }

        [Fact]
        public void Attributes_arrive_on_the_definition_and_the_reference()
        {
            // This gives the id of the TOPSURV_POINT definition. The attribute definition joins
            // that definition's Members, while the attribute value lands in the reference's
            // Attributes under tag HT. The new Attribute entity points back at the reference
            // through Block.
            long reference = CSelvatroCivil3DExportWrapper.TopsurvPointBlock_Create(hSession, "T2", "BLOCKS", 1, 2, 3);
            long block = CSelvatroCivil3DExportWrapper.Utility_GetBlockIdFromBlockReference(hSession, reference);
            long definition = CSelvatroCivil3DExportWrapper.Attributes_CreateAttributeDefinition(hSession, block, "Height", "HT", "0", 1, 2, 3, "BLOCKS", 0, true);
            long attribute = CSelvatroCivil3DExportWrapper.Attributes_CreateAttribute(hSession, reference, definition, "HT", "12.5", 1, 2, 3);

            Assert.Equal(Drawing.Definitions["TOPSURV_POINT"], block);
            Assert.Contains(definition, Drawing.Get(block, "Block").Members);
            Assert.Equal("HT", Drawing.Get(definition, "AttributeDefinition").Tag);
            Assert.Equal("12.5", Drawing.Get(reference, "BlockReference").Attributes["HT"]);
            Assert.Equal(reference, Drawing.Get(attribute, "Attribute").Block);
        }

        [Fact]
        public void Text_arrives_where_it_is_written()
        {
            long text = CSelvatroCivil3DExportWrapper.Text_Write(hSession, "NOTES", "Bridge", 1, 2, 3, 4, 5);
            // Text_WriteInfoText returns no id, so the count is taken first. Drawing.Add gives the
            // next entity count plus one, e.g. 40 entities make the info text id 41. Its Text
            // joins name, elevation, code style and attributes with newlines.
            int count = Drawing.Entities.Count;
            CSelvatroCivil3DExportWrapper.Text_WriteInfoText(hSession, "P7", "12.50", "TREE", "OAK", 6, 7, 8);

            Entity entity = Drawing.Get(text, "Text");
            Assert.Equal(("NOTES", "Bridge", 1.0, 2.0, 3.0, 4, 5), (entity.Layer, entity.Text, entity.N, entity.E, entity.H, entity.Style, entity.Color));
            entity = Drawing.Get(count + 1, "InfoText");
            Assert.Equal(("P7\n12.50\nTREE\nOAK", 6.0), (entity.Text, entity.N));
        }

        [Fact]
        public void Utilities_reach_the_plug_in()
        {
            // Regens only ever grows across tests, so it is compared with its value just before
            // the call.
            int regens = Drawing.Regens;
            CSelvatroCivil3DExportWrapper.Utility_Regen(hSession);

            Assert.Equal(regens + 1, Drawing.Regens);
            Assert.Equal(CSelvatroToCivil3DImportExportPluginImpl2015.ByLayerFlag, CSelvatroCivil3DExportWrapper.Utility_GetByLayerFlag32());
            Assert.Equal(CSelvatroToCivil3DImportExportPluginImpl2015.ByCodeFlag, CSelvatroCivil3DExportWrapper.Utility_GetByCodeFlag32());
            Assert.Equal(CSelvatroToCivil3DImportExportPluginImpl2015.ByLayerFlag | CSelvatroToCivil3DImportExportPluginImpl2015.ByCodeFlag,
                CSelvatroCivil3DExportWrapper.Utility_GetByMask32());

            // Services keeps the AutoCAD instance in this private static field and makes a new one
            // only while it is null. Placing a NotRunningAcad there makes every GetInterfaceObject
            // call throw, and the flag getters must then return 0.
            FieldInfo acad_instance = typeof(SelvatroCivil3DUtils.Services).GetField("acad_instance", BindingFlags.NonPublic | BindingFlags.Static);
            acad_instance.SetValue(null, new NotRunningAcad());
            try
            {
                Assert.Equal(0, CSelvatroCivil3DExportWrapper.Utility_GetByLayerFlag32());
                Assert.Equal(0, CSelvatroCivil3DExportWrapper.Utility_GetByMask32());
            }
            finally
            {
                acad_instance.SetValue(null, null);
            }
        }

        [Fact]
        public void Refused_calls_return_their_default_and_are_traced()
        {
            // No test here creates anywhere near a million entities, so Drawing.Get refuses this
            // id with eInvalidObjectId.
            const long unknown = 1_000_000;
            // The recorder receives every Trace write while it is attached. It is removed before
            // the assertions read its text, so nothing logged later leaks in.
            var recorder = new TraceRecorder();
            Trace.Listeners.Add(recorder);
            // The mesh gets a single vertex, so any face corner numbered 2 or higher is out of
            // range.
            long mesh = CSelvatroCivil3DExportWrapper.PolyFaceMesh_Create(hSession, "MESH");
            CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddVertex(hSession, mesh, 0, 0, 0);
            CSelvatroCivil3DExportWrapper.Polyline_SetColor(hSession, unknown, 1);
            CSelvatroCivil3DExportWrapper.Polyline_SetStyle(hSession, unknown, 1);
            CSelvatroCivil3DExportWrapper.Polyline_SetWidth(hSession, unknown, 1);

            Assert.Equal("", CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, unknown));
            Assert.Equal(0, CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, unknown, 1, 2, 3, 0));
            // Both faces fail. The first names vertex 2 on a one-vertex mesh, and the second has 0
            // as its third corner, where only the fourth may be 0. Each failure must return 0 and
            // leave its own trace message.
            Assert.Equal(0, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddTriangle(hSession, mesh, 1, 2, 1, 0));
            Assert.Equal(0, CSelvatroCivil3DExportWrapper.PolyFaceMesh_AddTriangle(hSession, mesh, 1, 1, 0, 0));
            // SymbolTypeCount is one past the last defined type. POINT_SYMBOL_8 is therefore
            // absent from Definitions, and the lookup throws.
            Assert.Equal(0, CSelvatroCivil3DExportWrapper.PointSymbol_Create(hSession, "S", "TREE", 0, 0, 0, 1, CSelvatroToCivil3DImportExportPluginImpl2015.SymbolTypeCount));
            CSelvatroCivil3DExportWrapper.Surface_AddPoints(hSession, unknown, "1", "2");
            // A method name the plug-in does not have makes WrapperMethodCall return null and
            // trace the name.
            Assert.Null(CSelvatroCivil3DExportWrapper.WrapperMethodCall("Utility_NoSuchCall", null));
            Trace.Listeners.Remove(recorder);

            string traced = recorder.Text.ToString();
            Assert.Contains("AeccPoint_GetPointNumberAsString failed: eInvalidObjectId", traced);
            Assert.Contains("Polyline_AddPoint failed: eInvalidObjectId", traced);
            // Splitting on the message text yields one more piece than the number of occurrences.
            // Two traced triangle failures give three pieces, and three minus one is 2.
            Assert.Equal(2, traced.Split("PolyFaceMesh_AddTriangle failed: ").Length - 1);
            Assert.Contains("PointSymbol_Create failed: ", traced);
            Assert.Contains("Surface_AddPoints failed: eInvalidObjectId", traced);
            Assert.Contains("Utility_NoSuchCall failed: ", traced);
            // The three Polyline setters above also got the unknown id, yet they must leave no
            // message naming them in the trace.
            Assert.DoesNotContain("Polyline_Set", traced);
        }

        /// <summary>
        /// An AutoCAD application whose GetInterfaceObject always throws, as if AutoCAD were not
        /// running.
        /// </summary>
        private sealed class NotRunningAcad : Autodesk.AutoCAD.Interop.AcadApplication
        {
            public bool Visible { get; set; }
            public object GetInterfaceObject(string ProgID) => throw new InvalidOperationException("AutoCAD is not running");
        }

        /// <summary>
        /// Collects everything written to the trace while attached into one StringBuilder, for
        /// later substring checks.
        /// </summary>
        private sealed class TraceRecorder : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();

            public override void Write(string message) => Text.Append(message);
            public override void WriteLine(string message) => Text.AppendLine(message);
        }
    }
}
