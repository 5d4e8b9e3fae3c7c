// Stand-ins for the CAD application's own types that GeomProxy names: plain structs, laid out as
// much as GeomProxy reads of them.
using System;

public struct CWnd
{
    public IntPtr m_hWnd;
}

public struct CObject
{
}

public struct DIVect
{
    public double x, y, z;
}

public struct DIPoint
{
    public double x, y, z;
}
