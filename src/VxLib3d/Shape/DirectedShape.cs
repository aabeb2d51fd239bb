#region Using Directives


using BrataLio.VectorT;
#endregion

namespace BrataLio.VxLib {
  public class DirectedShape : Shape { }
} //Selrovel namespace
