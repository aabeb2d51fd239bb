/*
 * Holds three private axis vectors, right, up and back, from Vectorf4d factory methods.
 */
#region Using Directives


using BrataLio.VxLib;
#endregion

namespace BrataLio.VxLib {
  public class Base {
    Vectorf4d dx = Vectorf4d.Right();
    Vectorf4d dy = Vectorf4d.Up();
    Vectorf4d dz = Vectorf4d.Back();
  } //Base class
} //BrataLio.VxLib namespace
