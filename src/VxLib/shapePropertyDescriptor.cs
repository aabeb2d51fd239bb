using System;
using System.ComponentModel;

namespace BrataLio.VxLib
{
    // encapsulates a property and a description. contains a event-based get/set method for the property which is bound to the parent propertybag
    public class ShapePropertyDescriptor : PropertyDescriptor, ITypedCloneable<ShapePropertyDescriptor>, IDisposable
    {
        #region constructors & clone
        /// <summary>
        /// The copy gets its own clone of the property but shares the same bag, so reads and writes
        /// still go through that bag's handlers.
        /// </summary>
        public ShapePropertyDescriptor(ShapePropertyDescriptor spd) : this(spd.property.clone(),spd.propertyBag) { }
        /// <summary>This constructor creates a ShapePropertyDescriptor.
        /// This constructor results in a shapedescriptor that represents a shape's property.
        /// It references the onGet and onSet functions of the propertybag to ensure that values that are stored in the propertybag are returned and updated.
        /// </summary>
        public ShapePropertyDescriptor(ShapeProperty property, ShapePropertyBag propertyBag) : base(property.Name, property.AdditionalAttributes)
        {
            this.property = property;
            this.propertyBag = propertyBag;
        }
        #endregion

        public override bool IsReadOnly { get { return property.IsReadOnly; } }
        public override Type ComponentType { get { return property.GetType(); } }
        public override Type PropertyType { get { return property.PropertyType; } }
        public override bool CanResetValue(object component) { return true; }
        /// <summary>
        /// The component argument is ignored. The value is whatever the bag's onGet puts into the
        /// event args, and it stays null if no handler fills it.
        /// </summary>
        public override object GetValue(object component) { var x = new PropertyEventArgs(property, null); propertyBag.onGet(x); return x.Value; }
        public override void ResetValue(object component) { SetValue(component, property.DefaultValue); }
        public override void SetValue(object component, object value) { var x = new PropertyEventArgs(property, value); propertyBag.onSet(x); }
        /// <summary>
        /// Always false, so a designer never marks these values as changed from their default.
        /// </summary>
        public override bool ShouldSerializeValue(object component) { return false; }
        /// <summary>
        /// Equality uses only the property key, so descriptors for the same key are equal even when
        /// they sit on different bags.
        /// </summary>
        public override bool Equals(object obj) { return obj is ShapePropertyDescriptor && (property.Key.Equals(((ShapePropertyDescriptor)obj).property.Key)); }
        public ShapePropertyDescriptor clone() { return new ShapePropertyDescriptor(this); }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        /// <summary>
        /// Only the owned property is disposed, which disposes its value and default. The shared
        /// bag is left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing) { if (disposing) property.Dispose(); }
        ~ShapePropertyDescriptor() { Dispose(false); }
        // we use public variables here for historical reasons.. only because it's too much work / too dangerous to change it everywhere now. 
        public ShapeProperty property; 
        public ShapePropertyBag propertyBag;            

    }
}
