// Plain stand-in for the Revit API, which runs only inside Revit and which no registry serves.
// Written from GridBuilder's calls: a document holds its elements in memory, and only what a
// caller needs to set one up and read the result is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public string VersionNumber { get; set; }
        public string FamilyTemplatePath { get; set; }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed, Cancelled }
}

namespace Autodesk.Revit.DB
{
    public record XYZ(double X, double Y, double Z)
    {
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public enum ViewType { FloorPlan, Elevation }

    public enum BuiltInParameter { ELEM_REFERENCE_NAME }

    public class Parameter
    {
        private int value;
        public bool IsReadOnly => false;
        public bool Set(int value) { this.value = value; return true; }
        public int AsInteger() => value;
    }

    public class Element
    {
        public string Name { get; set; }

        /// <summary>The element's box, or null when it has none.</summary>
        public BoundingBoxXYZ Box { get; set; }

        /// <summary>The one view the element belongs to, or null for a model element.</summary>
        public View OwnerView { get; set; }

        // A model element gives its box for any view, and for null (the model). An element of one
        // view has no model box and gives its box only for that view.
        public BoundingBoxXYZ get_BoundingBox(View view) => OwnerView == null || view == OwnerView ? Box : null;

        public virtual Parameter get_Parameter(BuiltInParameter parameterId) => null;
    }

    public class View : Element
    {
        public bool IsTemplate { get; set; }
        public ViewType ViewType { get; set; }
    }

    public class ImportInstance : Element
    {
    }

    public class ReferencePlane : Element
    {
        private readonly Parameter referenceName = new Parameter();
        public XYZ P0 { get; set; }
        public XYZ P1 { get; set; }
        public XYZ Normal { get; set; }

        public override Parameter get_Parameter(BuiltInParameter parameterId) => referenceName;
    }

    public class Document
    {
        public Document() { FamilyCreate = new FamilyItemFactory(this); }
        public List<Element> Elements { get; } = new List<Element>();
        public FamilyItemFactory FamilyCreate { get; }
    }

    public class FamilyItemFactory
    {
        private readonly Document doc;
        public FamilyItemFactory(Document doc) { this.doc = doc; }

        /// <summary>Makes a reference plane in the view and adds it to the document.</summary>
        public ReferencePlane NewReferencePlane(XYZ p0, XYZ p1, XYZ normal, View view)
        {
            var plane = new ReferencePlane { P0 = p0, P1 = p1, Normal = normal, OwnerView = view };
            doc.Elements.Add(plane);
            return plane;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;
        public FilteredElementCollector(Document doc) { elements = doc.Elements; }

        /// <summary>Keeps the elements of that type, subclasses included.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType);
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
