// Stand-in for the host program's API (not the real thing): UI events.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
