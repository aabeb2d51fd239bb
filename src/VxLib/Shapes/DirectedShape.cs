#region Using Directives


#endregion

namespace BrataLio.VxLib {
  public class DirectedShape : Shape { }
} //Selrovel namespace
