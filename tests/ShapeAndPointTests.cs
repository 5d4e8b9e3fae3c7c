/*
 * Tests the shape builder's parameter checks and Point3d's copying into native structs. A failing
 * check throws CheckParamsException with a message that names the first failing parameter, and
 * Fails hands that message back. A passing check just returns, so a bare call is itself an
 * assertion.
 */
using GeomProxy;

namespace GeomProxy.Tests;

public unsafe class ShapeAndPointTests
{
    /// <summary>
    /// The checks run over an empty model.
    /// </summary>
    readonly StdShapeBuilderManaged m_builder = new StdShapeBuilderManaged(new ModelNet(), false);

    static string Fails(Action check)
    {
        // Assert.Throws wants exactly this type, so a derived exception, or no exception, fails
        // the test.
        return Assert.Throws<CheckParamsException>(check).Message;
    }

    [Fact]
    public void ChecksReportTheirFailingParameter()
    {
        m_builder.CheckCylinderParams(1, 1, 15);
        m_builder.CheckConeParams(1, 1, 15);
        m_builder.CheckDiskParams(1, 2, 15);
        m_builder.CheckSphereParams(1, 15);
        m_builder.CheckBoxParams(1, 1, 1);
        m_builder.CheckTorusParams(2, 1, 15);
        m_builder.CheckCircleParams(1);
        m_builder.CheckEllipseParams(2, 1);
        Assert.Equal("Cone height should be positive value", Fails(() => m_builder.CheckConeParams(1, 0, 15)));
        Assert.Equal("Disk outer radius should be positive value", Fails(() => m_builder.CheckDiskParams(1, -1, 15)));
        Assert.Equal("Sphere radius should be positive value", Fails(() => m_builder.CheckSphereParams(0, 15)));
        Assert.Equal("Box length should be positive value", Fails(() => m_builder.CheckBoxParams(1, 1, 0)));
        Assert.Equal("Torus tube radius should be positive value", Fails(() => m_builder.CheckTorusParams(1, 0, 15)));
        Assert.Equal("Circle radius should be positive value", Fails(() => m_builder.CheckCircleParams(-1)));
        Assert.Equal("Ellipse small radius should be positive value", Fails(() => m_builder.CheckEllipseParams(1, 0)));
        // Each default resolution is 15, the value the passing calls above use.
        Assert.Equal(new[] { 15, 15, 15, 15, 15 }, new[] { m_builder.CylindefDefaultResolution(), m_builder.ConeDefaultResolution(),
            m_builder.DiskDefaultResolution(), m_builder.SphereDefaultResolution(), m_builder.TorusDefaultResolution() });
    }

    [Fact]
    public void ChecksReportTheFirstFailureInOrder()
    {
        // Cylinder checks radius, then height, then resolution: with (0,0,0) the radius fails
        // first, with (1,0,0) the height, and with (1,1,0) the resolution. Its messages speak of a
        // circle.
        Assert.Equal("Circle radius should be positive value", Fails(() => m_builder.CheckCylinderParams(0, 0, 0)));
        Assert.Equal("Circle height should be positive value", Fails(() => m_builder.CheckCylinderParams(1, 0, 0)));
        Assert.Equal("Resolution must be between 1 and 10000", Fails(() => m_builder.CheckCylinderParams(1, 1, 0)));
        // Disk checks its inner radius before its outer one.
        Assert.Equal("Disk inner radius should be positive value", Fails(() => m_builder.CheckDiskParams(0, 0, 0)));
        // Box checks width, then height, then length, the last argument, as the length case above
        // shows.
        Assert.Equal("Box width should be positive value", Fails(() => m_builder.CheckBoxParams(0, 0, 0)));
        Assert.Equal("Box height should be positive value", Fails(() => m_builder.CheckBoxParams(1, 0, 0)));
    }

    [Fact]
    public void ChecksBounds()
    {
        // Sizes must exceed 1e-8; resolutions run from 1 to 10000.
        Assert.Equal("Ellipse big radius should be positive value", Fails(() => m_builder.CheckEllipseParams(1e-8, 1)));
        // 2e-8 passes where 1e-8 fails, so the size bound is strict; equal radii are accepted.
        m_builder.CheckEllipseParams(2e-8, 2e-8);
        Assert.Equal("Resolution must be between 1 and 10000", Fails(() => m_builder.CheckTorusParams(2, 1, 10001)));
        Assert.Equal("Resolution must be between 1 and 10000", Fails(() => m_builder.CheckSphereParams(1, 0)));
        // Both ends of the resolution range pass.
        m_builder.CheckConeParams(1, 1, 1);
        m_builder.CheckConeParams(1, 1, 10000);
    }

    [Fact]
    public void PointsCopyIntoNativeMemory()
    {
        Point3d point = new Point3d(1.5, -2, 3);
        DIVect v;
        DIPoint p;
        // The locals live on the stack, so their addresses need no pinning; CopyTo accepts either
        // struct's pointer.
        point.CopyTo(&v);
        point.CopyTo(&p);
        Assert.Equal((1.5, -2.0, 3.0), (v.x, v.y, v.z));
        Assert.Equal((1.5, -2.0, 3.0), (p.x, p.y, p.z));
    }
}
