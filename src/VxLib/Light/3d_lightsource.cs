/*
 * Computes vertex colors from light sources. LightSource is a shape drawn as a small capsule that
 * carries a position, color and intensity. Subclasses override illuminate to blend a source color
 * with a light color by a weight built from intensity, a winding term and distance decay.
 * PhongLight chains an ambient, a diffuse and a specular component, feeding each one's output
 * color into the next. cloneTransform copies a light and moves its positions into another space,
 * followed by a perspective divide.
 */
using System.ComponentModel;
using System.Drawing;

namespace BrataLio.VxLib.Light
{
    /** 
     * Inverse-square law for point lights not supported. Since we're working in
     * s.c. virtual space, the given light intensity (halfLifeDist) is
     * disproportionate.
     **/
    public class LightSource : CompositeShape, ITypedCloneable<LightSource>
    {
        /// <summary>
        /// Packed light color; stays 0 unless a constructor sets it.
        /// </summary>
        protected uint lightCol = 0;

        /**
         * Cloning constructor.
         * */
        protected LightSource(LightSource ls) : this(ls.Position.clone(), ls.lightCol)
        {
            // The full constructor runs with a cloned position, so the copy gets its own capsule
            // and point; intensity is copied afterwards because that constructor leaves it at 1.
            this.intensity = ls.intensity;
        }

        public LightSource() : this(Pointf4d.Origo(), 0)
        {
        }

        public LightSource(uint lightCol) : this(Pointf4d.Origo(), lightCol)
        {
        }

        public LightSource(Pointf4d position) : this(position, ARGB.fromColor(Color.White))
        {
        }

        private Pointf4d pos;
        private float intensity = 1.0f;

        /// <summary>
        /// Sets the marker's label, material and wireframe shading in the base shape's properties,
        /// then moves the capsule to the position. The caller's Pointf4d object itself becomes
        /// Position, so later in-place changes to that point move the light too.
        /// </summary>
        public LightSource(Pointf4d position, uint lightCol)
        {
            this.Position = position;
            this.lightCol = lightCol;
            this.properties["label"].Value = "PointLight";
            this.properties["material"].Value = new Material(Color.LightYellow);
            this.properties["shading"].Value = PxRenderer.ShadingType.Wireframe;
            append(new Capsule(4, 2, 5));
            // base.translate is called directly so that the override below does not shift pos
            // again; pos already holds position.
            base.translate(Matrixf4d.translationTo(position));
        }

        /// <summary>
        /// Rotation and scaling are ignored, so the marker keeps its shape and the stored position
        /// is left alone.
        /// </summary>
        public override void rotate(Matrixf4d mx)
        {
        }
       
        public override void scale(Matrixf4d mx)
        {
        }
       
        public override void translate(Matrixf4d mx)
        {
            // Moves the stored position along with the capsule so lighting uses the new place.
            pos.applyTransform(mx);
            base.translate(mx);
        }

        public virtual LightSource cloneTransform(Matrixf4d m)
        {
            LightSource result = this.clone();
            // Only the clone's position is transformed and divided by w; the original light is
            // untouched.
            result.Position.applyTransform(m).perspectiveDivide();
            return result;
        }

        [Browsable(false)]
        public Pointf4d Position
        {
            get { return this.pos; } set { this.pos = value; }
        }

        [Browsable(false)]
        public float Intensity
        {
            // Values outside 0 to 1 are clamped, so 1.5 becomes 1.
            get { return this.intensity; } set { this.intensity = Utils.clampf(value, 0, 1); }
        }

        /// <summary>
        /// Cosine-style factor: the dot of the normal with the unit vector toward the light,
        /// clamped to 0..1, so surfaces facing away get 0.
        /// </summary>
        protected virtual float winding(Vectorf4d normal, Pointf4d point)
        {
            Vectorf4d lightDir = Vectorf4d.normalize(this.Position - point);
            return Utils.clampf(Vectorf4d.dot(normal, lightDir), 0, 1);
        }

        /// <summary>
        /// No falloff by default; ExpDecayLight overrides this.
        /// </summary>
        protected virtual float decay(Pointf4d point)
        {
            return 1;
        }

        /// <summary>
        /// The base versions ignore the light and return the material's diffuse color or the
        /// incoming color unchanged.
        /// </summary>
        public virtual uint illuminate(Material material, Vectorf4d normal, Vectorf4d viewer, Pointf4d point) 
        { return material.Diffuse; }
        public virtual uint illuminate(Material material, Vectorf4d normal, Pointf4d point) 
        { return material.Diffuse; }
        public virtual uint illuminate(uint sourceCol, uint lightCol, Vectorf4d normal, Pointf4d point) 
        { return sourceCol; }        
        
        public virtual new LightSource clone()
        {
            return new LightSource(this);
        }
    }
    
    /// <summary>
    /// Point light made of ambient, diffuse and specular parts, all created with the same color.
    /// </summary>
    public class PhongLight : LightSource
    {
        private AmbientLight ambientComp;
        private DiffuseLight diffuseComp;
        private SpecularLight specularComp;
        /// <summary>
        /// Holds the last result of illuminate; each call overwrites it.
        /// </summary>
        private uint color; // = local ambient color

        public PhongLight(PhongLight phongLight) : base(phongLight)
        {
            this.ambientComp = (AmbientLight)phongLight.ambientComp.clone();
            this.diffuseComp = (DiffuseLight)phongLight.diffuseComp.clone();
            this.specularComp = (SpecularLight)phongLight.specularComp.clone();
        }

        public PhongLight(Pointf4d position, uint lightCol) : base(position, lightCol)
        {
            ambientComp = new AmbientLight(lightCol);
            ambientComp.Intensity = 1;
            // The diffuse and specular parts receive the same position instance as this light, so
            // moving Position in place also moves them.
            diffuseComp = new DiffuseLight(position, lightCol, 5000);
            diffuseComp.Intensity = 1;
            specularComp = new SpecularLight(position, 5000);
            specularComp.Intensity = 1;
        }

        [DisplayName("Intensity")]
        [Category("Light physics")]
        [Description("Intensity of light. Range: 0-100%.")]
        [DefaultValue(100f)]
        public float DecIntensity
        {
            get { return 100 * ambientComp.Intensity; }
            set {
                // Takes a percentage: 50 becomes 0.5 on all three parts and 150 is clamped to 1;
                // the getter reports the ambient part only.
                float v = Utils.clampf(value * 0.01f, 0, 1);
                ambientComp.Intensity = diffuseComp.Intensity = specularComp.Intensity = v;
            }
        }

        [Description("Distance over witch the decay is 50%. Set 0 for infinity (no decay).")]
        [DefaultValue(5000f)]
        [Category("Light physics")]
        [DisplayName("Half-life distance")]
        public float HalfLifeDistance
        {
            get { return diffuseComp.HalfLifeDistance; }
            // clampf(value, 0, value) turns negatives into 0 and leaves other values as they are,
            // and 0 then means no decay. Only the diffuse and specular parts use it, so ambient
            // has no half-life.
            set { diffuseComp.HalfLifeDistance = specularComp.HalfLifeDistance = Utils.clampf(value, 0, value); }
        }

        public override LightSource cloneTransform(Matrixf4d m)
        {
            // clone copies each component, and their positions are then transformed one by one,
            // since illumination reads the component positions rather than this light's own.
            PhongLight result = (PhongLight)this.clone();
            result.ambientComp.Position.applyTransform(m).perspectiveDivide();            
            result.diffuseComp.Position.applyTransform(m).perspectiveDivide();            
            result.specularComp.Position.applyTransform(m).perspectiveDivide();            
            return result;
        }

        public override uint illuminate(
            Material material,
            Vectorf4d normal, 
            Vectorf4d viewer, 
            Pointf4d point)
        {
            // The ambient stage starts from color 0. Each stage passes its result as the source
            // color of the next, with the material's ambient, diffuse and specular colors as the
            // other blend input.
            color = ambientComp.illuminate(0, material.Ambient, normal, point);
            color = diffuseComp.illuminate(color, material.Diffuse, normal, point);
            color = specularComp.illuminate(color, material.Specular, material.Shinyness, normal, viewer, point);

            return color;
        }

        /// <summary>
        /// Same chain without the specular stage, for callers that have no viewer direction.
        /// </summary>
        public override uint illuminate(
            Material material,
            Vectorf4d normal, 
            Pointf4d point)
        {
            color = ambientComp.illuminate(0, material.Ambient, normal, point);
            color = diffuseComp.illuminate(color, material.Diffuse, normal, point);

            return color;
        }
        
        public override LightSource clone()
        {
            return new PhongLight(this);
        }
    }

    public sealed class ConstantLight : LightSource
    {
        private ConstantLight(ConstantLight sl) : base(sl)
        {
        }

        public ConstantLight(Pointf4d position, uint color) : base(position, color)
        {
        }

        public override uint illuminate(uint sourceCol, uint lightCol, Vectorf4d normal, Pointf4d point)
        {
            // Weight is intensity times winding, with no distance decay.
            return Blend.blendRGB(sourceCol, lightCol, this.Intensity * winding(normal, point));
        }

        public override LightSource clone()
        {
            return new ConstantLight(this);
        }
    }

    public sealed class AmbientLight : LightSource
    {
        private AmbientLight(AmbientLight al) : base(al)
        {
        }

        public AmbientLight(uint lightCol) : base(lightCol)
        {
        }

        public override uint illuminate(uint sourceCol, uint lightCol, Vectorf4d normal, Pointf4d point)
        {
            // Uses intensity alone, so normal and position do not affect ambient light.
            return Blend.blendRGB(sourceCol, lightCol, this.Intensity);
        }

        public override LightSource clone()
        {
            return new AmbientLight(this);
        }
        
        public override void update()
        {
        }
    }

    /// <summary>
    /// Light whose strength falls off exponentially with distance from Position.
    /// </summary>
    public abstract class ExpDecayLight : LightSource
    {
        private float lambda;
        private float halfLifeDist;

        protected ExpDecayLight(ExpDecayLight edl) : base(edl)
        {
            this.HalfLifeDistance = edl.HalfLifeDistance;
        }

        protected ExpDecayLight(float halfLifeDist)
        {
            this.HalfLifeDistance = halfLifeDist;
        }

        public float HalfLifeDistance
        {
            get { return this.halfLifeDist; }
            // 0 is stored as infinity, giving lambda 0 and a decay of 1 at every distance.
            // Mathf.Log(2, E) is ln 2, so lambda = ln 2 / halfLifeDist.
            set { this.halfLifeDist = (value == 0) ? float.PositiveInfinity : value;
                  this.lambda = Mathf.Log(2, Mathf.E) / this.halfLifeDist; }
        }

        protected override float decay(Pointf4d point)
        {
            // exp(-lambda * distance) halves every halfLifeDist: with 5000, a point 5000 away gets
            // 0.5 and one 10000 away gets 0.25.
            return Mathf.Exp(-lambda * Vectorf4d.lengthOf(Position - point));
        }
    }

    public class DiffuseLight : ExpDecayLight
    {
        private DiffuseLight(DiffuseLight al) : base(al)
        {
        }

        public DiffuseLight(Pointf4d position, uint color, float halfLifeDist) : base(halfLifeDist)
        {
            Position = position;
            lightCol = color;
        }

        public override uint illuminate(uint sourceCol, uint lightCol, Vectorf4d normal, Pointf4d point)
        {
            // Weight is intensity × winding × decay, and Blend.blendRGB applies it to the incoming
            // and light colors.
            return Blend.blendRGB(sourceCol, lightCol, this.Intensity * winding(normal, point) * decay(point));
        }

        public override LightSource clone()
        {
            return new DiffuseLight(this);
        }
    }

    public class SpecularLight : ExpDecayLight
    {
        /// <summary>
        /// Scratch vectors, overwritten on every specularity call.
        /// </summary>
        private Vectorf4d lightDir;
        private Vectorf4d lightReflection;

        private SpecularLight(SpecularLight sl) : base(sl)
        {
        }

        public SpecularLight(Pointf4d position, float halfLifeDist) : base(halfLifeDist)
        {
            Position = position;
        }

        /// <summary>
        /// Takes Vectorf4d.reflection of the direction to the light and the normal, dots it with
        /// the viewer vector, clamps to 0..1 and raises the result to shinyness. A dot of 0.9 with
        /// shinyness 10 gives about 0.35, so a larger shinyness narrows the highlight.
        /// </summary>
        private float specularity(Vectorf4d normal, Vectorf4d viewer, Pointf4d point, float shinyness)
        {
            lightDir = Vectorf4d.normalize(Position - point);            
            lightReflection = Vectorf4d.reflection(lightDir, normal);

            return Mathf.Pow(Utils.clampf(Vectorf4d.dot(lightReflection, viewer), 0, 1), shinyness);
        }

        /// <summary>
        /// The specular weight has no winding term; only intensity and decay scale it.
        /// </summary>
        public uint illuminate(uint sourceCol, uint lightCol, float shinyness, Vectorf4d normal, Vectorf4d viewer, Pointf4d point)
        {
            return Blend.blendRGB(sourceCol, lightCol, 
                   this.Intensity * decay(point) * specularity(normal, viewer, point, shinyness));
        }

        public override LightSource clone()
        {
            return new SpecularLight(this);
        }
    }
}
