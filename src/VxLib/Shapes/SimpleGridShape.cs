/*
 * A flat square grid in the XY plane from 0 to side, made of res+1 vertical and res+1 horizontal
 * segments. Side 2 with res 4 puts lines at 0, 0.5, 1, 1.5 and 2 on each axis, ten segments in
 * all.
 */
namespace BrataLio.VxLib{
    public sealed class SimpleGridShape : CompositeShape{
        public SimpleGridShape(float side, int res){
            for(int i = 0; i <= res; i++){
                this.append(new SegmentShape(
                    new Vertex(i * side / res, 0, 0),
                    new Vertex(i * side / res, side, 0)));
                this.append(new SegmentShape(
                    new Vertex(0, i * side / res, 0),
                    new Vertex(side, i * side / res, 0)));
            }
            this.properties["label"].Value = "SimpleGrid";
        }
        private SimpleGridShape(SimpleGridShape sg) : base(sg){ }
        public override Shape clone(){
            return new SimpleGridShape(this);
        }
    }
}
