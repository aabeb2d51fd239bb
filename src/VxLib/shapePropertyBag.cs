/*
 * Holds an ordered list of ShapeProperty entries and shows them to PropertyGrid-style editors
 * through ICustomTypeDescriptor, one ShapePropertyDescriptor per entry. Reads and writes go
 * through onGet and onSet to the delegates given at construction. The copy constructors clone each
 * entry, so a copied bag edits entries of its own. merge instead builds a bag that shares entry
 * objects with its two inputs. CubeSidePropertyBag adds six bitmap entries and, once every side
 * has a value, puts a CubeMap into another bag and unlocks three cube options there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace BrataLio.VxLib
{
    // an ordered set of ShapeProperties, read and written through the get/set functions of the shape that owns it.
    // a PropertyGrid sees one ShapePropertyDescriptor per entry.
    public class ShapePropertyBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// Kept in insertion order, which both the indexer and GetProperties follow; add does not
        /// check keys, so with duplicates the indexer returns the first match.
        /// </summary>
        private List<ShapeProperty> entries = new List<ShapeProperty>();
        /// <summary>
        /// Stored as given with no null check; merge builds its result with null here, so onGet and
        /// onSet on a merged bag have no delegate to call.
        /// </summary>
        private EditProperty getFunc;
        private EditProperty setFunc;
        private ShapeProperty owner; // the entry of the shape's properties that this bag edits

        #region constructors
        public ShapePropertyBag(EditProperty get, EditProperty set) : this(get, set, null) { }

        public ShapePropertyBag(EditProperty get, EditProperty set, ShapeProperty owner)
        {
            getFunc = get;
            setFunc = set;
            this.owner = owner;
        }

        public ShapePropertyBag(ShapePropertyBag source, EditProperty get, EditProperty set) : this(source, get, set, null) { }

        /// <summary>
        /// Each entry of source is cloned, so later edits here leave source's entries unchanged;
        /// the delegates and owner come from the arguments, not from source.
        /// </summary>
        public ShapePropertyBag(ShapePropertyBag source, EditProperty get, EditProperty set, ShapeProperty owner) : this(get, set, owner)
        {
            foreach (ShapeProperty p in source.entries)
                entries.Add(p.clone());
        }
        #endregion

        public void add(ShapeProperty property) { entries.Add(property); }

        /// <summary>
        /// Returns null when no entry has the key; merge relies on that to spot keys missing from
        /// one side.
        /// </summary>
        public ShapeProperty this[string key] { get { return entries.Find(p => p.Key == key); } }

        public void onGet(PropertyEventArgs e) { getFunc(e); }

        public void onSet(PropertyEventArgs e) { setFunc(e); }

        // the child's entries; where the child inherits an entry that the parent has, the parent's entry stands
        public static ShapePropertyBag merge(ShapePropertyBag parent, ShapePropertyBag child)
        {
            // The entries added below are the inputs' own objects, not clones, so a change to a
            // merged entry also shows in the bag it came from.
            ShapePropertyBag result = new ShapePropertyBag(null, null);
            foreach (ShapeProperty p in child.entries)
            {
                ShapeProperty inherited = parent[p.Key];
                // Example: the child's material is marked Inherit and the parent has a material,
                // so the parent's entry is taken; if the parent has no such key, the child's own
                // entry stays even though it inherits.
                result.add(p.Presence == ShapeProperty.PresenceState.Inherit && inherited != null ? inherited : p);
            }
            // Parent entries whose key the child lacks are appended after all the child's entries,
            // so the result lists the child's order first.
            foreach (ShapeProperty p in parent.entries)
                if (child[p.Key] == null)
                    result.add(p);
            return result;
        }

        #region ICustomTypeDescriptor
        /// <summary>
        /// Wraps every entry, in list order, in a new ShapePropertyDescriptor bound to this bag;
        /// each call makes a fresh collection.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(entries.ConvertAll(p => (PropertyDescriptor)new ShapePropertyDescriptor(p, this)).ToArray());
        }

        /// <summary>
        /// The attribute filter is ignored, so a caller asking for a filtered set still gets every
        /// entry.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
        /// <summary>
        /// These members pass true as noCustomTypeDesc, so TypeDescriptor uses its default lookup
        /// instead of calling back into this descriptor.
        /// </summary>
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        #endregion
    }

    // the six sides of a cube map, as bitmaps; yields the CubeMap once all six are set
    public class CubeSidePropertyBag : ShapePropertyBag
    {
        /// <summary>
        /// Keys and display names pair up by index; tryYieldCubeMap hands the bitmaps to CubeMap in
        /// this same side order.
        /// </summary>
        private static readonly string[] sides = { "cubemap_xpos", "cubemap_xneg", "cubemap_ypos", "cubemap_yneg", "cubemap_zpos", "cubemap_zneg" };
        private static readonly string[] names = { "X+", "X-", "Y+", "Y-", "Z+", "Z-" };

        public CubeSidePropertyBag(EditProperty get, EditProperty set) : base(get, set)
        {
            for (int i = 0; i < 6; i++)
                add(new ShapeProperty(sides[i], names[i], typeof(Bitmap), false));
        }

        /// <summary>
        /// Adds no entries of its own; the six sides come from cloning source's entries in the base
        /// copy constructor.
        /// </summary>
        public CubeSidePropertyBag(CubeSidePropertyBag source, EditProperty get, EditProperty set) : base(source, get, set) { }

        public void tryYieldCubeMap(ShapePropertyBag properties, ShapePropertyBag cubeOptBag)
        {
            Bitmap[] bitmaps = new Bitmap[6];
            // Returns early while any side is still empty, so the method can be called after each
            // side is set and only the call that completes the set builds the map.
            if (Array.Exists(sides, side => this[side].Value == null))
                return;
            for (int i = 0; i < 6; i++)
                bitmaps[i] = MapRegistry.register(new Bitmap((Bitmap)this[sides[i]].Value));
            // Writes straight into the two other bags' entries rather than through onSet, then
            // unlocks filtering and tiling, which stay read-only until a map exists.
            properties["cubemap"].Value = new CubeMap(bitmaps);
            cubeOptBag["cubemap_filtering"].IsReadOnly = false;
            cubeOptBag["cubemap_xtile"].IsReadOnly = false;
            cubeOptBag["cubemap_ytile"].IsReadOnly = false;
        }
    }
}
