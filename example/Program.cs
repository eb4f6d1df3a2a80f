/*
 * Drives the PellaNex wrappers with one session handle. It sets and reads back the distance units,
 * then makes the SURVEY layer. It then adds three points, a surface, a polyline and a text label
 * on that layer, printing each returned value.
 */
using System;
using System.Diagnostics;
using PellaNex;

// exports a small survey into the drawing open in Civil 3D
const int hSession = 1;
Trace.Listeners.Add(new ConsoleTraceListener());

CSelvatroCivil3DSettingsWrapper.Settings_SetDistanceUnits(hSession, 1);
CSelvatroCivil3DSettingsWrapper.Settings_GetDistanceUnits(hSession, out int units);
Console.WriteLine("distance units: " + units);

Console.WriteLine("layer: " + CSelvatroCivil3DExportWrapper.Layer_Create(hSession, "SURVEY"));

double[][] survey = { new[] { 100.0, 200.0, 10.0 }, new[] { 110.0, 200.0, 10.5 }, new[] { 105.0, 210.0, 11.0 } };
string[] numbers = new string[survey.Length];
for (int i = 0; i < survey.Length; i++)
{
    // Names run P1 to P3, and each row's three values are passed as coordinates.
    long point = CSelvatroCivil3DExportWrapper.AeccPoint_Create(hSession, "P" + (i + 1), "SURVEY", "GROUND", survey[i][0], survey[i][1], survey[i][2]);
    numbers[i] = CSelvatroCivil3DExportWrapper.AeccPoint_GetPointNumberAsString(hSession, point);
    Console.WriteLine("point " + point + ": number " + numbers[i]);
}

long surface = CSelvatroCivil3DExportWrapper.Surface_Create(hSession, "EG", "SURVEY");
// Only the first and last stored point numbers are passed; with three rows, numbers[^1] is the
// third point's.
CSelvatroCivil3DExportWrapper.Surface_AddPoints(hSession, surface, numbers[0], numbers[^1]);
Console.WriteLine("surface: " + surface);

long polyline = CSelvatroCivil3DExportWrapper.Polyline_Create(hSession, "EDGE", "SURVEY", "FENCE", false);
long vertices = 0;
foreach (double[] p in survey)
{
    // Each call overwrites vertices, so only the last return is printed as the count.
    vertices = CSelvatroCivil3DExportWrapper.Polyline_AddPoint(hSession, polyline, p[0], p[1], p[2], 0);
}
Console.WriteLine("polyline " + polyline + ": " + vertices + " vertices");

Console.WriteLine("text: " + CSelvatroCivil3DExportWrapper.Text_Write(hSession, "SURVEY", "Site survey", 100, 190, 0, 0, 7));
