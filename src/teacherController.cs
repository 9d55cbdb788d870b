/*
 * Walks the teacher sprite along a graph of nodePath nodes in the XZ plane, keeping its own
 * height. Each leg runs from lastPos to nextNode over a time set by distance. On arrival a random
 * next node and its animation are chosen, and nodes that have a nodeForPlayer offer it as one more
 * choice. Arriving at a node without nodeForPlayer while general.computer is not hidden calls
 * general.playerFailed().
 */
using UnityEngine;

public class teacherController : MonoBehaviour
{
    public generalController general = null;
    public SpriteRenderer teacherMadStatic;
    public AnimationObject normal;
    public AnimationObject mad;
    public nodePath nextNode;
    public Vector3 lastPos;
    public nodePath startingNode;
    public float secondsPerMeter = 0.2f;

    public float timeStamp = 0;

    public bool isMad = false;

    public animatedObject teacher;

    // Start is called before the first frame update
    void Start()
    {
        lastPos = this.transform.position;
        nextNode = startingNode;
        timeStamp = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Leg duration is secondsPerMeter times the larger of the x and z gaps; for example, gaps
        // of 5 and 2 at 0.2 give 1 second.
        float percentAlong = (Time.time - timeStamp) / (secondsPerMeter * (Mathf.Max(Mathf.Abs(nextNode.transform.position.x-lastPos.x),Mathf.Abs(nextNode.transform.position.z-lastPos.z))));
        this.transform.position = Vector3.Lerp(lastPos, new Vector3(nextNode.transform.position.x, this.transform.position.y, nextNode.transform.position.z), percentAlong);
        if(lastPos.x < nextNode.transform.position.x || lastPos.z < nextNode.transform.position.z)
        {
            teacher.sr.flipX = true;
        }
        else
        {
            teacher.sr.flipX = false;
        }

        // The leg ends once percentAlong reaches 1; Lerp's end point can differ from the node by
        // a rounding step, so positions are not compared.
        if(percentAlong >= 1)
        {
            if(nextNode.nodeForPlayer == null && !general.computer.isHidden)
            {
                general.playerFailed();
            }

            lastPos = nextNode.transform.position;
            lastPos.y = this.transform.position.y;

            int choice = 0;
            if(nextNode.nodeForPlayer != null)
            {
                // The extra slot at index Length selects nodeForPlayer, so with two move nodes it
                // is taken one time in three.
                choice = Random.Range(0, nextNode.possibleMoveNodes.Length + 1);
            }
            else
            {
                choice = Random.Range(0, nextNode.possibleMoveNodes.Length);
            }

            if(choice >= nextNode.possibleMoveNodes.Length)
            {
                teacher.changeAnimation(nextNode.animForPlayer, false);
                nextNode = nextNode.nodeForPlayer;
            }
            else
            {
                teacher.changeAnimation(nextNode.possibleNextAnims[choice], false);
                nextNode = nextNode.possibleMoveNodes[choice];
            }

            timeStamp = Time.time;
        }
    }
}
