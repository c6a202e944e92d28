/*
 * Checks which reference planes GridBuilder.CreateLevelDimensionAnnotationsAllViews makes from an
 * import's bounding box, including their names, end points, normals, owner views and
 * ELEM_REFERENCE_NAME values. Each test builds a document with NewDocument, calls Run, and reads
 * back every ReferencePlane the document then holds.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ImportGrids;
using Resources;
using Xunit;

namespace ImportGrids.Tests
{
    public class ReferencePlaneTests
    {
        /// <summary>
        /// Min is always the origin, so the three maxima are also the sizes of the box.
        /// </summary>
        private static BoundingBoxXYZ Box(double maxX, double maxY, double maxZ) =>
            new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(maxX, maxY, maxZ) };

        // A document holding a floor plan, an elevation and the import.
        private static Document NewDocument(ImportInstance dwg, bool templates = false)
        {
            var doc = new Document();
            doc.Elements.Add(new View { ViewType = ViewType.FloorPlan, IsTemplate = templates });
            doc.Elements.Add(new View { ViewType = ViewType.Elevation, IsTemplate = templates });
            // Tests cast Elements[0] to the plan and Elements[1] to the elevation, so this order
            // must stay.
            doc.Elements.Add(dwg);
            return doc;
        }

        private static List<ReferencePlane> Run(Document doc, ImportInstance dwg, View anyView)
        {
            // Planes come back in document order, and the sequence comparisons below depend on
            // that order.
            GridBuilder.CreateLevelDimensionAnnotationsAllViews(doc, dwg, anyView);
            return doc.Elements.OfType<ReferencePlane>().ToList();
        }

        [Fact]
        public void MakesFourPlanPlanesAndTwoElevationPlanesOnTheBox()
        {
            var dwg = new ImportInstance { Box = Box(10, 20, 3) };
            var doc = NewDocument(dwg);
            var plan = (View)doc.Elements[0];
            var elevation = (View)doc.Elements[1];
            var z = XYZ.BasisZ;
            var y = XYZ.BasisY;

            // The elevation is passed as the fallback view, yet the plan planes are expected in
            // the document's own floor plan.
            var planes = Run(doc, dwg, elevation);

            // Each plane lies on a box edge and overhangs the box by 0.25 at both ends: the x = 0
            // plane runs from y = -0.25 to 20 + 0.25 = 20.25, and the elevation pair lies at z = 0
            // and z = 3 with normal BasisY.
            var expected = new[]
            {
                (StringTable.GetString100(), new XYZ(0, -0.25, 0), new XYZ(0, 20.25, 0), z, plan, 0),
                (StringTable.GetString101(), new XYZ(10, -0.25, 0), new XYZ(10, 20.25, 0), z, plan, 2),
                (StringTable.GetString102(), new XYZ(-0.25, 0, 0), new XYZ(10.25, 0, 0), z, plan, 3),
                (StringTable.GetString103(), new XYZ(-0.25, 20, 0), new XYZ(10.25, 20, 0), z, plan, 5),
                (StringTable.GetString104(), new XYZ(-0.25, 0, 0), new XYZ(10.25, 0, 0), y, elevation, 6),
                (StringTable.GetString105(), new XYZ(-0.25, 0, 3), new XYZ(10.25, 0, 3), y, elevation, 8),
            };
            Assert.Equal(expected, planes.Select(p =>
                (p.Name, p.P0, p.P1, p.Normal, p.OwnerView, p.get_Parameter(BuiltInParameter.ELEM_REFERENCE_NAME).AsInteger())));
        }

        /// <summary>
        /// A box 0.002 thick in x or y yields no planes at all, while one 0.002 thick in z loses
        /// only the elevation pair and keeps the four plan planes.
        /// </summary>
        [Theory]
        [InlineData(0.002, 20, 3, 0)]
        [InlineData(10, 0.002, 3, 0)]
        [InlineData(10, 20, 0.002, 4)]
        public void ThinDrawingsGetFewerPlanes(double maxX, double maxY, double maxZ, int count)
        {
            var dwg = new ImportInstance { Box = Box(maxX, maxY, maxZ) };
            var doc = NewDocument(dwg);

            var planes = Run(doc, dwg, (View)doc.Elements[0]);

            Assert.Equal(count, planes.Count);
            Assert.All(planes, p => Assert.Equal(ViewType.FloorPlan, p.OwnerView.ViewType));
        }

        [Fact]
        public void TemplateViewsArePassedOverAndThePlanPlanesGoIntoAnyView()
        {
            var dwg = new ImportInstance { Box = Box(10, 20, 3) };
            var anyView = new View { ViewType = ViewType.Elevation };

            // With both document views marked as templates, no elevation planes are expected, and
            // the four plan planes land in anyView.
            var planes = Run(NewDocument(dwg, templates: true), dwg, anyView);

            Assert.Equal(new[] { StringTable.GetString100(), StringTable.GetString101(), StringTable.GetString102(), StringTable.GetString103() },
                planes.Select(p => p.Name));
            Assert.All(planes, p => Assert.Same(anyView, p.OwnerView));
        }

        [Fact]
        public void AnImportOfOneViewIsMeasuredInAnyViewAndOneWithNoBoxGetsNothing()
        {
            var anyView = new View { ViewType = ViewType.FloorPlan };
            var dwg = new ImportInstance { Box = Box(10, 20, 3), OwnerView = anyView };
            Assert.Equal(6, Run(NewDocument(dwg), dwg, anyView).Count);

            dwg = new ImportInstance();
            // A default ImportInstance has no Box set, and the call is expected to add nothing
            // rather than throw.
            Assert.Empty(Run(NewDocument(dwg), dwg, anyView));
        }
    }
}
