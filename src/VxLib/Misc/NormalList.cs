#region Using Directives

using System.Collections.Generic;
#endregion

namespace BrataLio.VxLib{
  /// <summary>
  /// A list of Vectorf4d objects each representing a looking direction at one of the
  /// vertices contributing to the connected faces. This data structure essentially
  /// helps calculate the actual direction a looking direction of length 1 vector should
  /// be taking
  /// </summary>
  public class NormalList : List<Vectorf4d> {
    /// <summary>
    /// Adds every stored direction to the seed vector v and returns the normalized sum. With an
    /// empty list the result is just v normalized, and directions that cancel out leave a near-zero
    /// sum to normalize.
    /// </summary>
    public Vectorf4d getResultant(Vectorf4d v) {
      Vectorf4d temp = v;
      foreach(Vectorf4d i in this) {
        temp += i;
      } //i loop
      return temp.normalize();
    } //resultant
  } //NormalList class
} //BrataLio.VxLib namespace
