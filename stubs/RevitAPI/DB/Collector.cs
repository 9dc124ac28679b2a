// Stand-in for the host program's API (not the real thing): element collection by class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter
    {
        public ElementClassFilter(Type type) { Type = type; }
        internal Type Type { get; }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        readonly Document m_document;
        readonly List<Func<Element, bool>> m_filters = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document) { m_document = document; }

        // A view's elements: those it shows.
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            m_filters.Add(((View)document.GetElement(viewId)).Shows);
        }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

        public FilteredElementCollector WherePasses(ElementClassFilter filter)
        {
            m_filters.Add(filter.Type.IsInstanceOfType);
            return this;
        }

        // The stand-in's only element types are family symbols.
        public FilteredElementCollector WhereElementIsNotElementType()
        {
            m_filters.Add(e => !(e is FamilySymbol));
            return this;
        }

        public IList<Element> ToElements() => this.ToList();
        public Element FirstElement() => this.FirstOrDefault();
        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(ToElements());

        /// <summary>
        /// With no filter added, this yields every element of the document, whereas Revit throws
        /// InvalidOperationException when a collector without a filter is iterated.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => m_document.Elements.Where(e => m_filters.All(f => f(e))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FilteredElementIterator : IEnumerator<Element>
    {
        readonly IList<Element> m_elements;
        int m_index = -1;

        internal FilteredElementIterator(IList<Element> elements) { m_elements = elements; }

        public Element Current => m_index >= 0 && m_index < m_elements.Count ? m_elements[m_index] : null;
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++m_index < m_elements.Count;
        public void Reset() => m_index = -1;
        public void Dispose() { }
    }
}
