using System;

namespace BrataLio.VxLib
{
    // carries a property and the value that is read or written through a ShapePropertyBag's get/set functions
    public class PropertyEventArgs : EventArgs
    {
        private ShapeProperty shapeProperty;
        private object val;

        public PropertyEventArgs(ShapeProperty shapeProperty, object value)
        {
            this.shapeProperty = shapeProperty;
            val = value;
        }

        public ShapeProperty ShapeProperty { get { return shapeProperty; } }
        /// <summary>
        /// It is writable so a get handler can hand the value back to the caller through the same
        /// args object.
        /// </summary>
        public object Value { get { return val; } set { val = value; } }
    }
}
