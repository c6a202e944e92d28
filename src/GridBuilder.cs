/*
 * Prepares a per-user cache folder, finds a family template file for the running Revit version,
 * and, after a DWG is imported, draws reference planes along the edges of its bounding box.
 * FindFamilyTemplate searches a fixed list of folders in two passes: first for named files in
 * priority order, then for any file matching a pattern. It throws if neither pass finds a file.
 * CreateLevelDimensionAnnotationsAllViews reads the import's extents and picks host views, then
 * calls CreateReferencePlane for each plane. Failures are swallowed at both levels so that a bad
 * plane never stops the import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Resources;

namespace ImportGrids
{
    /// <summary>
    /// Revit 유틸:
    /// 1) 캐시 폴더 확보 및 DWG 템플릿 경로 얻기
    /// 2) 가져온 DWG 범위에 참조 평면 생성
    /// </summary>
    public static class GridBuilder
    {
        /// <summary>
        /// Builds the path from LocalApplicationData plus two StringTable segments. The path is
        /// returned even when creation failed, because the exception is discarded, so callers
        /// cannot assume the folder exists.
        /// </summary>
        public static string EnsureCacheFolder()
        {
            var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var revitTemplates = Path.Combine(localAppData, StringTable.GetString77(), StringTable.GetString78());
            if (!Directory.Exists(revitTemplates))
                try { Directory.CreateDirectory(revitTemplates); } catch { }
            return revitTemplates;
        }

        /// <summary>
        /// Returns the full path of the first template found, or throws FileNotFoundException.
        /// </summary>
        public static string FindFamilyTemplate(
            Autodesk.Revit.ApplicationServices.Application app,
            string preferredFileName,
            string additionalFileName)
        {
            // The version number is appended to one folder segment, so only the first pair of
            // candidates is version-specific.
            var ver = app.VersionNumber;
            var programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Twelve candidates: six base folders, each tried with two subfolder variants, in this
            // order.
            var candidateDirs = new List<string>
            {
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString80() + ver, StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString80() + ver, StringTable.GetString81(), StringTable.GetString83()),

                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString84(), StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString84(), StringTable.GetString81(), StringTable.GetString83()),

                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString85(), StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString85(), StringTable.GetString81(), StringTable.GetString83()),

                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString86(), StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString86(), StringTable.GetString81(), StringTable.GetString83()),

                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString87(), StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString87(), StringTable.GetString81(), StringTable.GetString83()),

                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString88(), StringTable.GetString81(), StringTable.GetString82()),
                Path.Combine(programData, StringTable.GetString79(), StringTable.GetString88(), StringTable.GetString81(), StringTable.GetString83()),
            };

            // Inserted at index 0 only when it exists, so the application's configured template
            // folder is searched before every built-in candidate.
            var appFamilyDir = app.FamilyTemplatePath;
            if (!string.IsNullOrWhiteSpace(appFamilyDir) && Directory.Exists(appFamilyDir))
                candidateDirs.Insert(0, appFamilyDir);

            // Blank names are dropped and duplicates removed while keeping first-occurrence order.
            // For example, if additionalFileName is null, preferredFileName stays first and the
            // StringTable names follow.
            var want = new[]
            {
                preferredFileName,
                additionalFileName,
                StringTable.GetString61(),
                StringTable.GetString69(),
                StringTable.GetString64(),
                StringTable.GetString72()
            }.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray();

            // The outer loop runs over folders, so a lower-priority name in an earlier folder
            // beats the preferred name in a later folder.
            foreach (var dir in candidateDirs)
                if (Directory.Exists(dir))
                    foreach (var cand in want)
                    {
                        var full = Path.Combine(dir, cand);
                        if (File.Exists(full)) return full;
                    }

            foreach (var dir in candidateDirs)
                if (Directory.Exists(dir))
                {
                    // Fallback pass: the first file matching the StringTable pattern in the
                    // earliest folder that has any match; the order of GetFiles results is not
                    // guaranteed.
                    var any = Directory.GetFiles(dir, StringTable.GetString89(), SearchOption.TopDirectoryOnly);
                    if (any.Length > 0) return any[0];
                }

            throw new FileNotFoundException(StringTable.GetString90());
        }

        /// <summary>
        /// 가져온 DWG의 범위(BoundingBox)를 기준으로 참조 평면을 생성합니다.
        /// - 평면뷰: 좌/우/앞/뒤 참조 평면
        /// - 입면뷰: 하단/상단(Z) 참조 평면
        /// </summary>
        public static void CreateLevelDimensionAnnotationsAllViews(Autodesk.Revit.DB.Document doc, ImportInstance dwg, Autodesk.Revit.DB.View anyView)
        {
            try
            {
                // A null view asks for the model-space box; if there is none, the caller's view is
                // tried.
                var bbox = dwg.get_BoundingBox(null);
                if (bbox == null && anyView != null) bbox = dwg.get_BoundingBox(anyView);
                if (bbox == null) return;

                if (bbox.Min == null || bbox.Max == null) return;

                var minX = bbox.Min.X;
                var maxX = bbox.Max.X;
                var minY = bbox.Min.Y;
                var maxY = bbox.Max.Y;
                var minZ = bbox.Min.Z;
                var maxZ = bbox.Max.Z;

                // Imports thinner than 0.003 internal units in X or Y produce no planes at all.
                if ((maxX - minX) < 0.003 || (maxY - minY) < 0.003)
                    return;

                // Takes the first non-template floor plan in collector order, falling back to
                // anyView even if that view is not a plan.
                var viewPlan =
                    new FilteredElementCollector(doc)
                        .OfClass(typeof(View))
                        .Cast<View>()
                        .FirstOrDefault(v => !v.IsTemplate && v.ViewType == ViewType.FloorPlan)
                    ?? anyView;

                // There is no fallback here; without an elevation view the two Z planes are
                // skipped.
                var viewElevation =
                    new FilteredElementCollector(doc)
                        .OfClass(typeof(View))
                        .Cast<View>()
                        .FirstOrDefault(v => !v.IsTemplate && v.ViewType == ViewType.Elevation);

                // Extends each plane's line past the box. For example, minX=0, minY=0, maxY=5
                // gives a left-edge line from (0,-0.25,0) to (0,5.25,0).
                const double off = 0.25;

                if (viewPlan != null)
                {
                    // Each plan plane contains its line at Z=0 and the Z direction, giving
                    // vertical planes at x=minX, x=maxX, y=minY and y=maxY.
                    CreateReferencePlane(doc, new XYZ(minX, minY - off, 0), new XYZ(minX, maxY + off, 0), XYZ.BasisZ, viewPlan, StringTable.GetString100(), 0);
                    CreateReferencePlane(doc, new XYZ(maxX, minY - off, 0), new XYZ(maxX, maxY + off, 0), XYZ.BasisZ, viewPlan, StringTable.GetString101(), 2);
                    CreateReferencePlane(doc, new XYZ(minX - off, minY, 0), new XYZ(maxX + off, minY, 0), XYZ.BasisZ, viewPlan, StringTable.GetString102(), 3);
                    CreateReferencePlane(doc, new XYZ(minX - off, maxY, 0), new XYZ(maxX + off, maxY, 0), XYZ.BasisZ, viewPlan, StringTable.GetString103(), 5);
                }

                if (viewElevation != null && (maxZ - minZ) >= 0.003)
                {
                    // The line at height Z plus the Y direction gives horizontal planes at z=minZ
                    // and z=maxZ.
                    CreateReferencePlane(doc, new XYZ(minX - off, 0, minZ), new XYZ(maxX + off, 0, minZ), XYZ.BasisY, viewElevation, StringTable.GetString104(), 6);
                    CreateReferencePlane(doc, new XYZ(minX - off, 0, maxZ), new XYZ(maxX + off, 0, maxZ), XYZ.BasisY, viewElevation, StringTable.GetString105(), 8);
                }
            }
            catch
            {
                // 참조 평면 생성 실패는 import 성공 자체를 막지 않습니다.
            }
        }

        /// <summary>
        /// Each plane is isolated in its own try, so one failure does not stop the remaining
        /// planes. An exception after creation leaves the plane in the document, possibly without
        /// its name or value.
        /// </summary>
        private static void CreateReferencePlane(
            Autodesk.Revit.DB.Document doc,
            XYZ p0,
            XYZ p1,
            XYZ normal,
            View hostView,
            string name,
            int referenceType)
        {
            try
            {
                // Uses the family-document creation API, and like any Revit model change it needs
                // an open transaction.
                var refPlane = doc.FamilyCreate.NewReferencePlane(p0, p1, normal, hostView);
                if (refPlane != null)
                {
                    refPlane.Name = name;

                    // The integer is written only when the parameter exists and is writable;
                    // otherwise the plane keeps its default.
                    var referenceParam = refPlane.get_Parameter(BuiltInParameter.ELEM_REFERENCE_NAME);
                    if (referenceParam != null 
                        && !referenceParam.IsReadOnly)
                    {
                        referenceParam.Set(referenceType);
                    }
                }
            }
            catch
            {
                // ignore
            }
        }
    }
}
