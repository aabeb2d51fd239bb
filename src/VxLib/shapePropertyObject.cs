/*
 * Holds one keyed, named property value together with its default, declared type, read-only flag,
 * extra attributes and a presence state. The Value and Presence setters keep presence in step with
 * whether a value is stored. Cloning copies values that implement ICloneable and shares everything
 * else. Disposing releases both the current and the default value.
 */
using System;
using System.ComponentModel;

namespace BrataLio.VxLib
{
    // encapsulates a key, value, hasvalue(bool), typeof, and set/get function of an arbitrary object type
    public class ShapeProperty : ITypedCloneable<ShapeProperty>, IDisposable
    {
        private string key;
        private string name;
        private object val;
        private object defaultVal;
        private Type type;
        private PresenceState presence;
        private bool isReadOnly;
        private Attribute[] attributes;

        //constructor
        private ShapeProperty(ShapeProperty p)
        {
            key = p.key;
            name = p.name;
            // Only ICloneable values are copied. Any other value, including a disposable one,
            // stays shared with the source object.
            val = p.val is ICloneable ? (p.val as ICloneable).Clone() : p.val;
            defaultVal = p.defaultVal is ICloneable ? (p.defaultVal as ICloneable).Clone() : p.defaultVal;
            type = p.type;
            presence = p.presence;
            isReadOnly = p.isReadOnly;
            // The attributes array is shared by reference, not copied.
            attributes = p.attributes;
        }
        // constructor
        public ShapeProperty(string key, object value, bool isReadOnly, PresenceState presence) : this(key, "undef", value, value, null, presence, isReadOnly) { }

        // constructor
        public ShapeProperty(string key, string name, Type type, bool isReadOnly, params System.Attribute[] attributes) : this(key, name, null, null, type, PresenceState.None, isReadOnly, attributes) { }

        // constructor
        public ShapeProperty(string key, string name, object value, object defaultValue, Type type, PresenceState presence, bool isReadOnly, params System.Attribute[] attributes)
        {
            this.key = key;
            this.name = name;
            val = value;
            defaultVal = defaultValue;
            this.type = type;
            this.presence = presence;
            this.isReadOnly = isReadOnly;
            this.attributes = attributes;
        }

        public string Key { get { return key; } }
        public string Name { get { return name; } }
        public bool HasPresentValue { get { return presence == PresenceState.Present; } }
        public object Value
        {
            get { return val; }
            // The old value is disposed only if it is disposable, differs from the new one and is
            // not the default. A non-null value makes presence Present. Assigning null turns
            // Present into Inherit but leaves None or Inherit unchanged.
            set { if (val is IDisposable && val != value && val != defaultVal) (val as IDisposable).Dispose(); if (value != null) presence = PresenceState.Present; else if (presence == PresenceState.Present) presence = PresenceState.Inherit; val = value; }
        }
        public object DefaultValue { get { return defaultVal; } set { defaultVal = value; } }
        public Type PropertyType { get { return type; } }
        public PresenceState Presence
        {
            get { return presence; }
            // Setting Present is ignored while no value is stored. Any other state is always
            // accepted.
            set { if (value != PresenceState.Present || val != null) presence = value; }
        }
        public bool IsReadOnly { get { return isReadOnly; } set { isReadOnly = value; } }
        public Attribute[] AdditionalAttributes { get { return attributes; } }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        public ShapeProperty clone() { return new ShapeProperty(this); }
        protected virtual void Dispose(bool disposing) { if (disposing) { if (val is IDisposable) (val as IDisposable).Dispose(); if (defaultVal is IDisposable) (defaultVal as IDisposable).Dispose(); } }
        ~ShapeProperty() { Dispose(false); }

        public enum PresenceState { Present, None, Inherit }
        public enum Visibility { Visible, Invisible, Inherit }

    }
}
