/*
 * Tracker3d turns mouse drags into changes to the scene camera, the selected shape or the mesh
 * design tool. grip, on mouse down, picks an action from the current TrackingMode and the button
 * pressed, and records the press point. move, on mouse move, runs that action and then stores the
 * new pointer position. drop, on mouse up, clears the action. Each action works from the pointer
 * change since the last event, so the calls must come in grip, move, drop order.
 */
using BrataLio.VxLib;
using System.Windows.Forms;

namespace BrataLio{

    /// <summary>Defines whether the scene camera or the current shape is interactive via mouse input.</summary>
    public class Tracker3d {
        /// <summary>Defines a tracker behavior.</summary>
        public enum TrackMode { Pan, LookAt, Translate, Scale, Rotate, TranslatePoint };
        /// <summary>
        /// A new tracker starts in Pan mode, because Pan is the first enum value and so the field's
        /// default.
        /// </summary>
        private TrackMode tMode;

        private delegate void mouseActionDlg(MouseEventArgs args);
        /// <summary>
        /// A null value means nothing is engaged. grip sets it, drop clears it, and move calls it
        /// only while it is set.
        /// </summary>
        private mouseActionDlg mouseAction;
        private Scene scene;
        /// <summary>
        /// These hold the last pointer position. Each action measures its delta against them, so a
        /// drag applies many small increments rather than one total offset.
        /// </summary>
        private int dx, dy;
        /// <summary>
        /// Holds the reciprocal of the camera's distance to its target. Scaling by it makes the
        /// same drag turn less when the camera is farther away.
        /// </summary>
        private float distRp;
        /// <summary>
        /// Gain for the camera angle actions only. The rotate actions use a literal 3 instead.
        /// </summary>
        private float camSpeedAmp=3;
        private Matrixf4d camBasis;


        /// <summary>Creates a tracker for a given scene. Camera and shape manipulation are available. But initially, no element changes will occur until TrackingMode is set.</summary>
        public Tracker3d(Scene scene) {
            this.scene=scene;
        }


        /// <summary>Defines a tracker behavior.</summary>
        public TrackMode TrackingMode {
            get{ return tMode; }
            set{ tMode = value; }
        }


        /// <summary>Specify the three-dimensional object element to track with the mouse. This method should be called OnMouseDown.</summary>
        public void grip(MouseEventArgs args) {

            // Other buttons return early and leave mouseAction and dx/dy unchanged. An action that
            // was never dropped stays active.
            if (args.Button!=MouseButtons.Left && args.Button!=MouseButtons.Right) return;

            switch (tMode) {

                //*** CAMERA CONTROL ***
                case TrackMode.Pan:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionOrient); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionZoom); break;
                }
                break;

                case TrackMode.LookAt:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionLookAtXZ); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionLookAtY); break;
                }
                break;

                //*** OBJECT TRANSFORM ***
                case TrackMode.Translate:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionTranslateXZ); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionTranslateY); break;
                }
                break;

                case TrackMode.Scale:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionScaleXZ); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionScaleY); break;
                }
                break;

                case TrackMode.Rotate:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionRotateXY); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionRotateZ); break;
                }
                break;

                //*** MESH VERTEX TRANSFORM ***
                case TrackMode.TranslatePoint:
                switch (args.Button) {
                    case MouseButtons.Left:
                    mouseAction=new mouseActionDlg(actionTranslatePointXZ); break;
                    case MouseButtons.Right:
                    mouseAction=new mouseActionDlg(actionTranslatePointY); break;
                }
                break;
            }
            // Storing the press point makes the first move measure its delta from where the button
            // went down.
            dx=args.X;  dy=args.Y;
        }
        
        
        /// <summary>Instructs the tracker to quit the three-dimensional object element. This method should be called OnMouseUp.</summary>
        public void drop() { mouseAction=null; }
        
        
        /// <summary>Operate on gripped element. This method should be called OnMouseMove.</summary>              
        public void move(MouseEventArgs args) {
            // The action runs before dx/dy are updated, so it sees the previous position.
            if (isEngaged) { mouseAction(args); dx=args.X; dy=args.Y; }
        }
        
        
        /// <summary>Whether an element is gripped.</summary>
        public bool isEngaged { get{ return mouseAction!=null; } }



        #region Transform actions (pan,zoom,lookAt, translate,scale,rotate)

        private void actionOrient(MouseEventArgs args) {
            distRp=1/scene.camera.distanceToObject;
            // Example: a 10 pixel upward drag at distance 30 gives 10*3/30 = 1, and the pitch is
            // Atan(1). Atan keeps each step's magnitude below a quarter turn.
            scene.camera.pitchRelTarget(Mathf.Atan((dy-args.Y)*camSpeedAmp*distRp));
            scene.camera.yawRelTarget(Mathf.Atan((dx-args.X)*camSpeedAmp*distRp));
        }


        private void actionZoom(MouseEventArgs args) {
            // The zoom factor is the ratio of the new Y to the old Y. For example, dy=100 and
            // Y=110 gives 1.1. The zero checks avoid dividing by zero and passing a zero factor.
            if (args.Y!=0 && dy!=0) scene.camera.zoomRelTarget((float)args.Y/(float)dy);
        }


        private void actionLookAtXZ(MouseEventArgs args) {
            distRp=1/scene.camera.distanceToObject;
            scene.camera.pitchRelPosition(Mathf.Atan((dy-args.Y)*camSpeedAmp*distRp));
            scene.camera.yawRelPosition(Mathf.Atan((dx-args.X)*camSpeedAmp*distRp));
        }


        private void actionLookAtY(MouseEventArgs args) {
            if (args.Y!=0 && dy!=0) scene.camera.zoomRelPosition((float)args.Y/(float)dy);
        }


        private void actionTranslateXZ(MouseEventArgs args) {
            // WinForms Y grows downward, so dy-args.Y is screen-up. The doubled screen delta is
            // mapped through the camera basis into world space.
            Vectorf4d dv=scene.camera.BasisMx*new Vectorf4d(2*(args.X-dx), 2*(dy-args.Y), 0);
            // Zeroing y keeps this drag in the horizontal plane; vertical motion belongs to the
            // right-button action.
            dv.y=0;
            scene.SelectedItem.translate(Matrixf4d.translation(dv));
        }


        private void actionTranslateY(MouseEventArgs args) {
            scene.SelectedItem.translate(Matrixf4d.translation(0, 2*(dy-args.Y), 0));
        }
        

        private void actionScaleXZ(MouseEventArgs args) {
            // Scales by the ratio of new to old pointer coordinates. For example, dx=200 and X=220
            // scales x by 1.1; screen Y drives the z factor.
            if (args.X!=0 && dx!=0 && args.Y!=0 && dy!=0) scene.SelectedItem.scale(Matrixf4d.scaling((float)args.X/(float)dx, 1, (float)args.Y/(float)dy));
        }
        

        private void actionScaleY(MouseEventArgs args) {
            // The ratio is inverted relative to the XZ case, so dragging up enlarges. For example,
            // dy=100 and Y=80 gives 1.25.
            if (args.Y!=0 && dy!=0) scene.SelectedItem.scale(Matrixf4d.scaling(1, (float)dy/(float)args.Y, 1));
        }
        

        private void actionRotateXY(MouseEventArgs args) {
            distRp=1/scene.camera.distanceToObject;
            camBasis=scene.camera.BasisMx;
            // The axes come from the camera basis, so horizontal drags spin about the view's up
            // axis and vertical drags about its right axis.
            scene.SelectedItem.rotate(Matrixf4d.rotation(Mathf.Atan((args.X-dx)*3*distRp), camBasis*Vectorf4d.Up() ));
            scene.SelectedItem.rotate(Matrixf4d.rotation(Mathf.Atan((args.Y-dy)*3*distRp), camBasis*Vectorf4d.Right() ));
        }
        

        private void actionRotateZ(MouseEventArgs args) {
            distRp=1/scene.camera.distanceToObject;
            camBasis=scene.camera.BasisMx;
            scene.SelectedItem.rotate(Matrixf4d.rotation(Mathf.Atan((dx-args.X)*3*distRp), camBasis*Vectorf4d.Back() ));
        }
        #endregion

        #region Vertex transform actions

        private void actionTranslatePointXZ(MouseEventArgs args) {
            // The step is in fixed world axes without the camera basis, and screen-down maps to
            // +z.
            scene.MeshDesignTool.translate(new Vectorf4d(2*(args.X-dx), 0, 2*(args.Y-dy)));
        }
        

        private void actionTranslatePointY(MouseEventArgs args) {
            scene.MeshDesignTool.translate(new Vectorf4d(0, 2*(dy-args.Y), 0));
        }
        #endregion
    }
}
