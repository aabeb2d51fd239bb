/*
 * Declares a cloning contract whose clone method returns T, not object.
 */
namespace BrataLio.VxLib {
	public interface ITypedCloneable<T> {
		T clone();
	}
}
