/*
 * Declares a Shape subclass that adds no members of its own.
 */
#region Using Directives


#endregion

namespace BrataLio.VxLib {
  public class DirectedShape : Shape { }
} //BrataLio.VxLib namespace
