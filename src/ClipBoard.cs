using BrataLio.VxLib;

namespace BrataLio{

    /// <summary>For applications to use a simple copy-paste mechanism to process three-dimensional objects.</summary>
    public static class ClipBoard {
        private static Shape shape;


        /// <summary>Pushes a shape to the clipboard.</summary>
        public static void push(Shape s) {
            // Disposes the previous shape; the clipboard owns what it stores.
            clear();
            shape=s;
        }


        /// <summary>Pops a deep copy of a shape from the clipboard.</summary>
        public static Shape pop() {
            // Returns a copy so the stored shape stays owned here; requires hasObject.
            return shape.clone();
        }
        
        
        /// <summary>Whether a shape is present in the clipboard.</summary>
        public static bool hasObject() { return shape!=null; }
        
        
        /// <summary>Clears the clipboard.</summary>
        public static void clear() {
            if (shape!=null) { shape.Dispose();
            shape=null;} }
    }
}
