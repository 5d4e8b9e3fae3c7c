/*
 * Holds a 3D point as three public doubles and writes it into native vector or point structures
 * through raw pointers. Also defines a list type of such points and the exception thrown by the
 * shape parameter checks.
 */
using System;

namespace GeomProxy
{
     public class Point3d
     {
         public double X;
         public double Y;
         public double Z;

         public Point3d(double xx, double yy, double zz)
         {
             X = xx;
             Y = yy;
             Z = zz;
         }

         public Point3d()
         {
             X = 0;
             Y = 0;
             Z = 0;
         }

         /// <summary>
         /// Writes X, Y and Z at byte offsets 0, 8 and 16. The target must start with three
         /// consecutive doubles and hold at least 24 bytes.
         /// </summary>
         public unsafe void CopyTo(DIVect* v)
         {
             *(double*)v = X;
             *(double*)((IntPtr)v + 8) = Y;
             *(double*)((IntPtr)v + 16) = Z;
         }

         public unsafe void CopyTo(DIPoint* pt)
         {
             *(double*)pt = X;
             *(double*)((IntPtr)pt + 8) = Y;
             *(double*)((IntPtr)pt + 16) = Z;
         }
     }

     public class Point3dList : System.Collections.Generic.List<Point3d>
     {

     }


     public class CheckParamsException : Exception
     {
         public CheckParamsException(string info)
             : base(info)
         {

         }
     }
}
