/*
 * Declares an internal class that cannot be created from outside, holding a delegate type that
 * returns int actions.
 */
#region Using Directives

using System;

#endregion

namespace BrataLio.VxLib {
  internal class Anonymous {
    private Anonymous() { }

    delegate Action<int> IntActionFactory(int value);
  } //Anonymous class
} //BrataLio.VxLib namespace
