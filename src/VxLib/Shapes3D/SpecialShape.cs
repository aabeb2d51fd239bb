/*
 * Builds helper overlay shapes for a 3D scene. AxesShape assembles everything once in its
 * constructor: an optional floor grid plus three coloured axis composites, each with an optional
 * cone tip. OBBShape and AlignShape both follow a target shape. OBBShape rebuilds a padded box
 * outline from the target's convex min and max when it gets a new target or the target needs an
 * update. AlignShape, on every update, moves the endpoints of three segments so they join the
 * origin to the target's global offset.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace BrataLio.VxLib
{
    /// <summary>
    /// Axes Composition
    /// </summary>
    public sealed class AxesShape : CompositeShape
    {
        /// <summary>
        /// AxesShape constructor
        /// </summary>
        /// <param name="axis">axis start and end vector</param>
        /// <param name="signed">negative start of axis</param>
        /// <param name="showGrid">grid bool</param>
        /// <param name="gridCol">grid colour</param>
        /// <param name="showArrows">arrow bool</param>
        public AxesShape(Vectorf4d axis, bool signed, bool showGrid, uint gridCol, bool showArrows)
        {
            // n scales the start of each axis segment: with signed the axis runs from minus to
            // plus its length, otherwise from zero; e.g. axis.x = 100 gives -100..100 or 0..100.
            int n = signed ? -1 : 0;

            properties["label"].Value = "Axes";
            properties["shading"].Value = PxRenderer.ShadingType.Wireframe;
            this.fontColor = Color.DarkGray;

            if (showGrid)
            {
                // The grid size is twice the larger of the x and z lengths, so it covers the
                // signed range of both; e.g. f = 100 passes 200 and 200 / 20 = 10, and any span
                // under 20 passes 0 as the second argument.
                float f = Mathf.Max(axis.x, axis.z);
                SimpleGridShape grid = new SimpleGridShape(2f * f, (int)(2f * f) / 20);

                // Attributes
                grid.properties["material"].Value = new Material(gridCol);

                // Position
                grid.applyTransform(Matrixf4d.translation(f * ((Vectorf4d.Down() + Vectorf4d.Left())))
                                                 .rotate(Mathf.PI / 2.0f, Vectorf4d.Left()));

                this.addItem(grid);
            }

            // Each axis is its own composite so it carries its own label and material alongside
            // its segment and, if shown, its cone.
            CompositeShape y = new CompositeShape();       
            y.properties["label"].Value = "Y-axis";
            y.properties["material"].Value = new Material(Color.Green);
            y.append(new SegmentShape(new Vertex(0f, n * axis.y, 0f), new Vertex(0f, axis.y, 0f)));

            CompositeShape x = new CompositeShape();
            x.properties["label"].Value = "X-axis";
            x.properties["material"].Value = new Material(Color.Red);
            x.append(new SegmentShape(new Vertex(n * axis.x, 0f, 0f), new Vertex(axis.x, 0f, 0f)));

            CompositeShape z = new CompositeShape();
            z.properties["label"].Value = "Z-axis";
            z.properties["material"].Value = new Material(Color.Blue);
            z.append(new SegmentShape(new Vertex(0f, 0f, n * axis.z), new Vertex(0f, 0f, axis.z)));

            if (showArrows)
            {
                // A single cone object feeds all three appends: for Y it is translated to the axis
                // tip, for X rotated a quarter turn about Forward, and for Z a quarter turn about
                // Down.
                RigidConeShape cone = new RigidConeShape(10f, 20f, 5, 2);
                y.append(cone.applyTransform(Matrixf4d.identity().translate(new Vectorf4d(0, axis.y, 0))));
                x.append(cone.applyTransform(Matrixf4d.identity().rotate(Mathf.PI / 2.0f, Vectorf4d.Forward())));
                z.append(cone.applyTransform(Matrixf4d.identity().rotate(Mathf.PI / 2.0f, Vectorf4d.Down())));
            }

            addItem(y);
            addItem(x);
            addItem(z);
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="ax">AxesShape to clone of type CompositeShape</param>
        private AxesShape(AxesShape ax) : base(ax)
        {

        }
    }

    /// <summary>
    /// OBBShape
    /// </summary>
    public sealed class OBBShape : MimicShape
    {        
        /// <summary>
        /// At .2 each box edge shows its outer 20% at both ends, leaving a 60% gap in the middle;
        /// .5 would close the gap.
        /// </summary>
        private float lineReduceFactor = .2f; // 0f ~ .5f ; enormous lags for values > .5f

        /// <summary>
        /// OBBShape from Shape
        /// </summary>
        /// <param name="targetShape">shape to be mimicked</param>
        public OBBShape(Shape targetShape)
        {
            properties["label"].Value = "OBB";
			properties["material"].Value = new Material(Color.LightYellow);
            properties["shading"].Value = PxRenderer.ShadingType.Wireframe;

            TargetShape = targetShape;
            needUpdate = true;
        }

        /// <summary>
        /// new Target Action override to be called in super
        /// </summary>
        protected override void newTargetAction()
        {
            // A new target replaces the previous outline by rebuilding it.
            encapsulate();
        }

        /// <summary>
        /// Shape update override
        /// </summary>
        public override void update()
        {
            // Copying the target's global transform makes the box follow the target's movement
            // without rebuilding; the segments are recreated only when the target reports
            // needUpdate.
            transform = TargetShape.GlobalTransform;
            if (TargetShape.needUpdate)
                encapsulate();
        }

        /// <summary>
        /// AABB encapsulation
        /// </summary>
        private void encapsulate()
        {
            // Clearing first stops repeated calls from stacking outlines; a target with no core
            // vertices leaves the box empty.
            this.clear();
            if (TargetShape.CoreVertices.Count > 0)
            {
                Pointf4d MAX = TargetShape.getConvexMax();
                Pointf4d MIN = TargetShape.getConvexMin();

                // Pads the box by 1/20 of its extent on every side, so the outline sits just
                // outside the target; e.g. x from 0 to 100 gives delta 5 and a box from -5 to 105.
                Pointf4d delta = new Pointf4d(MAX.x - MIN.x, MAX.y - MIN.y, MAX.z - MIN.z) / 20f;
                MAX += delta;
                MIN += -delta;

                // Walks the four edges of the max-z face corner to corner.
                appendPartialLine(new Pointf4d(MAX.x, MAX.y, MAX.z), new Pointf4d(MAX.x, MIN.y, MAX.z));
                appendPartialLine(new Pointf4d(MAX.x, MIN.y, MAX.z), new Pointf4d(MIN.x, MIN.y, MAX.z));
                appendPartialLine(new Pointf4d(MIN.x, MIN.y, MAX.z), new Pointf4d(MIN.x, MAX.y, MAX.z));
                appendPartialLine(new Pointf4d(MIN.x, MAX.y, MAX.z), new Pointf4d(MAX.x, MAX.y, MAX.z));

                // Same loop on the min-z face.
                appendPartialLine(new Pointf4d(MAX.x, MAX.y, MIN.z), new Pointf4d(MAX.x, MIN.y, MIN.z));
                appendPartialLine(new Pointf4d(MAX.x, MIN.y, MIN.z), new Pointf4d(MIN.x, MIN.y, MIN.z));
                appendPartialLine(new Pointf4d(MIN.x, MIN.y, MIN.z), new Pointf4d(MIN.x, MAX.y, MIN.z));
                appendPartialLine(new Pointf4d(MIN.x, MAX.y, MIN.z), new Pointf4d(MAX.x, MAX.y, MIN.z));

                // The last four edges run along z between the two faces, one per (x, y) corner,
                // making twelve edges in all.
                appendPartialLine(new Pointf4d(MAX.x, MAX.y, MAX.z), new Pointf4d(MAX.x, MAX.y, MIN.z));
                appendPartialLine(new Pointf4d(MIN.x, MAX.y, MIN.z), new Pointf4d(MIN.x, MAX.y, MAX.z));

                appendPartialLine(new Pointf4d(MAX.x, MIN.y, MAX.z), new Pointf4d(MAX.x, MIN.y, MIN.z));
                appendPartialLine(new Pointf4d(MIN.x, MIN.y, MIN.z), new Pointf4d(MIN.x, MIN.y, MAX.z));
            }
        }

        /// <summary>
        /// A line consists of 2 segments with a gap
        /// </summary>
        /// <param name="p1">start point</param>
        /// <param name="p2">end point</param>
        private void appendPartialLine(Pointf4d p1, Pointf4d p2)
        {
            // Each edge becomes two stubs growing inward from its ends; e.g. p1 = 0, p2 = 10 and
            // factor .2 give 0..2 and 10..8.
            append(new SegmentShape(new Vertex(p1),
                                    new Vertex(lineReduceFactor * (p2 + -p1) + p1)));
            append(new SegmentShape(new Vertex(p2),
                                    new Vertex(lineReduceFactor * (p1 + -p2) + p2)));
        }
    }

    /// <summary>
    /// AlignShape
    /// </summary>
    public class AlignShape : MimicShape
    {
        /// <summary>
        /// xz, y and hyp are the segment objects the three child SegmentShapes were built from;
        /// encapsulate rewrites their vertex coordinates in place.
        /// </summary>
        private Pointf4d offset;
        private Segment xz = new Segment(new Vertex(), new Vertex());
        private Segment y = new Segment(new Vertex(), new Vertex());
        private Segment hyp = new Segment(new Vertex(), new Vertex());

        /// <summary>
        /// AlignShape with target Shape
        /// </summary>
        /// <param name="targetShape">shape to mimic</param>
        public AlignShape(Shape targetShape)
        {
            properties["shading"].Value = PxRenderer.ShadingType.Wireframe;
            properties["label"].Value = "Aligner";

            // Colours: dim grey for the line on the y = 0 plane, sea green for the vertical drop,
            // royal blue for the direct line to the target.
            SegmentShape xzShape = new SegmentShape(xz);
            xzShape.properties["material"].Value = new Material(Color.DimGray);

            SegmentShape yShape = new SegmentShape(y);
            yShape.properties["material"].Value = new Material(Color.MediumSeaGreen);

            SegmentShape hypShape = new SegmentShape(hyp);
            hypShape.properties["material"].Value = new Material(Color.RoyalBlue);
            addItem(xzShape);
            addItem(yShape);
            addItem(hypShape);

            TargetShape = targetShape;
            needUpdate = true;
        }

        /// <summary>
        /// Update Shape
        /// </summary>
        public override void update()
        {
            // Unlike OBBShape, this recomputes on every update, whatever the target's needUpdate
            // flag says.
            encapsulate();
        }

        /// <summary>
        /// Encapsulate :: Here be dragons!
        /// </summary>
        private void encapsulate()
        {
            // The chained assignments form a right triangle. xz runs from (ox, 0, oz) to the
            // origin, y runs from the target down to (ox, 0, oz), and hyp runs from the origin to
            // the target. E.g. offset (3, 4, 0) gives xz (3,0,0)-(0,0,0), y (3,4,0)-(3,0,0) and
            // hyp (0,0,0)-(3,4,0).
            offset = TargetShape.GlobalTransform.getOffset();
            xz.v2.x = hyp.v1.x = 0.0f;
            hyp.v2.x = y.v1.x = y.v2.x = xz.v1.x = offset.x;
            y.v2.y = xz.v1.y = xz.v2.y = hyp.v1.y = 0f;
            hyp.v2.y = y.v1.y = offset.y;
            xz.v2.z = hyp.v1.z = 0f;
            hyp.v2.z = y.v1.z = y.v2.z = xz.v1.z = offset.z;
        }
    }
}
