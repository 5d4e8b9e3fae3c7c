/*
 * Collects settings for building standard shapes on a model: name, section origin, tolerance and
 * whether to use B-splines. It also validates shape parameters. Each Check method throws
 * CheckParamsException on the first failing value, comparing lengths against the tolerance and,
 * where a resolution is taken, checking it against the range 1 to 10000. The Default methods
 * supply resolutions, and the object name can be converted to an ANSI string in unmanaged memory.
 */
using System;
using System.Runtime.InteropServices;

namespace GeomProxy
{
     public class StdShapeBuilderManaged : IDisposable
     {
         private ModelNet m_model;
         private string m_name;
         /// <summary>
         /// Stays null until SetSectionLocalFrameOrigin is called, because the constructor does not
         /// set it.
         /// </summary>
         private Point3d m_sectionOrigin;
         /// <summary>
         /// Lower bound for every length check: a value must exceed it. With the constructor's
         /// 1e-8, a value of 0 or 1e-9 fails while 1e-7 passes.
         /// </summary>
         private double m_tol;
         private bool m_useBSplines;

         public StdShapeBuilderManaged(ModelNet model, [MarshalAs(UnmanagedType.U1)] bool useBSplines)
         {
            m_model = model;
            // Empty by default. GetNameAnsi converts whatever string is stored here.
            m_name = "";
            m_tol = 1e-8;
            m_useBSplines = useBSplines;
         }

         public void SetObjectName(string name)
         {
             m_name = name;
         }

        public void SetSectionLocalFrameOrigin(Point3d origin)
        {
            m_sectionOrigin = origin;
        }

        public int CylindefDefaultResolution()
        {
            return 15;
        }

        public void CheckCylinderParams(double radius, double height, int geomResolution)
        {
            if (radius <= m_tol)
                throw new CheckParamsException("Circle radius should be positive value");
            if (height <= m_tol)
                throw new CheckParamsException("Circle height should be positive value");
            // Both ends are inclusive, so 1 and 10000 pass while 0 and 10001 throw. Every
            // resolution check in this class uses the same range.
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

        public int ConeDefaultResolution()
        {
            return 15;
        }

        public void CheckConeParams(double baseRadius, double height, int geomResolution)
        {
            if (baseRadius <= m_tol)
                throw new CheckParamsException("Cone base radius should be positive value");
            if (height <= m_tol)
                throw new CheckParamsException("Cone height should be positive value");
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

        public int DiskDefaultResolution()
        {
            return 15;
        }

        public void CheckDiskParams(double innerRadius, double outerRadius, int geomResolution)
        {
            if (innerRadius <= m_tol)
                throw new CheckParamsException("Disk inner radius should be positive value");
            if (outerRadius <= m_tol)
                throw new CheckParamsException("Disk outer radius should be positive value");
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

        public int SphereDefaultResolution()
        {
            return 15;
        }

        public void CheckSphereParams(double radius, int geomResolution)
        {
            if (radius <= m_tol)
                throw new CheckParamsException("Sphere radius should be positive value");
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

        /// <summary>
        /// Checks run in width, height, length order, so when several values are bad the message
        /// names the first one.
        /// </summary>
        public void CheckBoxParams(double width, double height, double length)
        {
            if (width <= m_tol)
                throw new CheckParamsException("Box width should be positive value");
            if (height <= m_tol)
                throw new CheckParamsException("Box height should be positive value");
            if (length <= m_tol)
                throw new CheckParamsException("Box length should be positive value");
        }

        public int TorusDefaultResolution()
        {
            return 15;
        }

        public void CheckTorusParams(double radius, double radiusTube, int geomResolution)
        {
            if (radius <= m_tol)
                throw new CheckParamsException("Torus radius should be positive value");
            if (radiusTube <= m_tol)
                throw new CheckParamsException("Torus tube radius should be positive value");
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

        public void CheckCircleParams(double radius)
        {
            if (radius <= m_tol)
                throw new CheckParamsException("Circle radius should be positive value");
        }

        public void CheckEllipseParams(double bigRadius, double smallRadius)
        {
            if (bigRadius <= m_tol)
                throw new CheckParamsException("Ellipse big radius should be positive value");
            if (smallRadius <= m_tol)
                throw new CheckParamsException("Ellipse small radius should be positive value");
        }

         private unsafe sbyte* GetNameAnsi()
         {
             // StringToHGlobalAnsi allocates unmanaged memory that the caller owns and must
             // release with Marshal.FreeHGlobal. A null m_name gives a null pointer.
             IntPtr ptr = Marshal.StringToHGlobalAnsi(m_name);
             return (sbyte*)ptr.ToPointer();
         }

         private int SORSectionDefaultResolution()
         {
             return 15;
         }

        private int C3DSectionDefaultResolution()
        {
            // Lower than the 15 returned by the other default-resolution methods.
            return 7;
        }

        /// <summary>
        /// Applies the same 1 to 10000 range as the inline resolution checks in the public Check
        /// methods.
        /// </summary>
        private void CheckGeomResolution(int geomResolution)
        {
            if (geomResolution <= 0 || geomResolution > 10000)
                throw new CheckParamsException("Resolution must be between 1 and 10000");
        }

         protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
         {
         }

         public void Dispose()
         {
             this.Dispose(true);
             GC.SuppressFinalize(this);
         }
     }
}
