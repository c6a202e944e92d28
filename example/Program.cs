/*
 * Drives GridBuilder once against a hand-built document holding a floor plan, an elevation and one
 * import whose box comes from the arguments. It prints the cache folder, then the chosen family
 * template or the reason none was found, then each reference plane that was created.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using ImportGrids;

// Arguments: VERSION TEMPLATE_FOLDER PREFERRED ADDITIONAL MINX MINY MINZ MAXX MAXY MAXZ
var n = args.Skip(4).Select(double.Parse).ToArray();
var app = new Application { VersionNumber = args[0], FamilyTemplatePath = args[1] };
var plan = new View { ViewType = ViewType.FloorPlan };
// n[0..2] is the minimum corner and n[3..5] the maximum, so fewer than ten arguments make this
// indexing throw.
var dwg = new ImportInstance { Box = new BoundingBoxXYZ { Min = new XYZ(n[0], n[1], n[2]), Max = new XYZ(n[3], n[4], n[5]) } };
var doc = new Document();
doc.Elements.AddRange(new Element[] { plan, new View { ViewType = ViewType.Elevation }, dwg });

Console.WriteLine("Cache folder: " + GridBuilder.EnsureCacheFolder());
try
{
    Console.WriteLine("Template: " + GridBuilder.FindFamilyTemplate(app, args[2], args[3]));
}
catch (FileNotFoundException ex)
{
    Console.WriteLine("No template: " + ex.Message);
}

GridBuilder.CreateLevelDimensionAnnotationsAllViews(doc, dwg, plan);
foreach (var p in doc.Elements.OfType<ReferencePlane>())
    Console.WriteLine($"{p.Name}: {p.P0} to {p.P1} in {p.OwnerView.ViewType}, ELEM_REFERENCE_NAME {p.get_Parameter(BuiltInParameter.ELEM_REFERENCE_NAME).AsInteger()}");
