/*
 * Defines a generic struct that stores two values of the same type in public, writable fields A
 * and B.
 */
#region Using Directives

#endregion

namespace BrataLio.VxLib {

  public struct Pair<T> {
    public T A, B;

    #region Constructors
    public Pair(T A, T B) {
      this.A = A;
      this.B = B;
    } //Pair
    #endregion
  } //Pair structure
} //BrataLio.VxLib namespace
