using UnityEngine;

public class nodePath : MonoBehaviour
{
    public nodePath nodeForPlayer;
    public int animForPlayer;
    public nodePath[] possibleMoveNodes;
    public int[] possibleNextAnims;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Draws a unit wire cube at each node, so paths can be seen in the editor.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, Vector3.one);
    }
}
