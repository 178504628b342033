/*
 * Pendulum whose rope is a LineRenderer redrawn each frame from the hinge to the ball. Editor
 * gizmos show the hinge anchors and the activation range, and in edit mode the ball is snapped to
 * the hinge's connected-anchor offset.
 */
using UnityEngine;

public class Pendulum : ObjectBase {
    public HingeJoint2D hingleJoint;
    public Transform ball;
    public LineRenderer line;
    public float ballInitGravity = 1f;
    Transform hingleJointTrans;

    public override void DoStart ()	{
        hingleJointTrans = hingleJoint.gameObject.transform;
    }



    /// <summary>
    /// Red joins the two anchor points, each subtracted from the hinge position. Cyan joins the
    /// hinge and the ball, and blue runs activeRange to the left.
    /// </summary>
    void OnDrawGizmos() {
        if(myTransform != null) {
            if(hingleJoint != null) {
                Gizmos.color = Color.red;

                Vector3 position = hingleJointTrans.position;
                Gizmos.DrawLine(new Vector3(position.x - hingleJoint.anchor.x, -hingleJoint.anchor.y+position.y ,0),
                                new Vector3(-hingleJoint.connectedAnchor.x + position.x, -hingleJoint.connectedAnchor.y + position.y,0));

                Gizmos.color = Color.cyan;
                Gizmos.DrawLine(new Vector3(position.x,position.y, 0),
                                new Vector3(ball.position.x,ball.position.y,0));
            }

            Vector3 myPosition = myTransform.position;
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(myPosition, myPosition + Vector3.left * activeRange);
        }
    }


    /// <summary>
    /// Both line ends are set at z -1, whatever the depth of the hinge and ball.
    /// </summary>
    void LateUpdate() {
        line.SetPosition(0,new Vector3(hingleJointTrans.position.x, hingleJointTrans.position.y,-1));
        line.SetPosition(1,new Vector3(ball.position.x, ball.position.y,-1));

        // Edit mode only: a hinge at (2, 5) with connectedAnchor (0, 3) places the ball at (2, 2).
        if(ball != null && !Application.isPlaying) {
            ball.position = new Vector3(-hingleJoint.connectedAnchor.x + hingleJointTrans.position.x,
                                        -hingleJoint.connectedAnchor.y + hingleJointTrans.position.y,0);
        }
    }
}
