// Stand-in for the host program's API (not the real thing): element creation in family documents.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory
    {
        private readonly Document m_document;

        internal FamilyItemFactory(Document document) { m_document = document; }

        // The profile's loops are taken by their curves' start points; the solid runs from the sketch plane along its normal.
        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            List<IList<XYZ>> loops = profile.Select(loop => (IList<XYZ>)loop.Select(c => c.GetEndPoint(0)).ToList()).ToList();
            if (loops.Count == 0 || loops.Any(l => l.Count < 3)) throw new ArgumentException("The profile has no closed loop.");
            if (Math.Abs(end) < 1e-9) throw new ArgumentException("The extrusion has no depth.");
            return new Extrusion(m_document, isSolid, loops, sketchPlane.GetPlane().Normal, end);
        }

        public Dimension NewLinearDimension(View view, Line line, ReferenceArray references)
        {
            if (view == null) throw new ArgumentNullException("view");
            if (references.Size < 2) throw new ArgumentException("A dimension needs two references.");
            return new Dimension(m_document, references);
        }
    }
}
