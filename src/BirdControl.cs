/*
 * Moves a bird around a looping list of waypoints with its Rigidbody, and reports its name, action
 * and facing to other scripts. Each frame Update launches FindWaypoint. That coroutine either
 * turns and pushes the bird toward the current waypoint, or on arrival advances the index, plays
 * the bird's sound and pauses while the wing animation stops or runs. hasReached and isStopped are
 * the shared state: the first makes overlapping runs exit while a pause is pending, and the second
 * feeds GetAction. Escape and GetIsLooking measure the bird against the object tagged Player.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class BirdControl : MonoBehaviour
{
    public string birdName = string.Empty;
    public float minDistanceToGround = 1f;
    public float additionalDistance;
    public int action;
    public Vector3 rotatePosition;
    public GameObject playerObj;
    public float resetTimer = 3f;
    public GameObject[] waypointSet;
    public int currentWaypoint;
    public bool hasReached;
    public float speed = 2.5f;
    public GameObject birdObj;
    private bool isStopped = true;

    public virtual void Start()
    {
        playerObj = GameObject.FindGameObjectWithTag("Player");

        gameObject.tag = "Bird";

        // Random point up to 10 units toward +x and +z at the bird's own height; from (5, 2, 5) it
        // lands somewhere in x 5–15, z 5–15.
        rotatePosition = new Vector3(Random.Range(transform.position.x, transform.position.x + 10), transform.position.y, Random.Range(transform.position.z, transform.position.z + 10));

    }

    public virtual void Update()
    {
        // A new coroutine starts every frame; runs started while a pause is pending stop at once
        // because hasReached is true, so each frame does at most one steering step.
        StartCoroutine_Auto(FindWaypoint());
    }

    public virtual IEnumerator FindWaypoint()
    {
        if (hasReached) { yield break; }

        var target = waypointSet[currentWaypoint].transform.position;

        var moveDirection = target - transform.position;
        Vector3 velocity = rigidbody.velocity;

        // Arrival means being within 1 unit of the waypoint.
        if (moveDirection.magnitude < 1)
        {
            hasReached = true;
            velocity = Vector3.zero;

            float currentWaypointHeight = GetAnimation(waypointSet[currentWaypoint]);

            // Wraps after the last index: with four waypoints, index 3 is greater than 2, so the
            // next waypoint is 0.
            if (currentWaypoint > waypointSet.Length - 2)
            {
                currentWaypoint = 0;
            }
            else
            {
                currentWaypoint = currentWaypoint + 1;
            }

            float nextWaypointHeight = GetAnimation(waypointSet[currentWaypoint]);

            int yieldTime = 0;
            string nextAnimation = "Fly";

            if (gameObject.name == "Bird04") Debug.Log("From " + currentWaypointHeight + " to " + nextWaypointHeight);

            // Heights come from GetAnimation: going from a land waypoint (0) to an air one (1)
            // freezes the wings for 3 seconds and marks the bird stopped, while any other
            // transition flies on with no wait.
            if (currentWaypointHeight < nextWaypointHeight)
            {
                birdObj.animation["Fly"].speed = 0;
                action = 0;
                yieldTime = 3;
                isStopped = true;
            }
            else if (currentWaypointHeight > nextWaypointHeight)
            {
                birdObj.animation["Fly"].speed = 1;
                action = 1;
                yieldTime = 0;
                nextAnimation = "Fly";
            }
            else
            {
                birdObj.animation["Fly"].speed = 1;
                action = 1;
                yieldTime = 0;
            }

            audio.Play();
            rigidbody.velocity = new Vector3(0, 0, 0);

            // Even a zero wait yields until the next frame before flight resumes and hasReached is
            // cleared.
            yield return new WaitForSeconds(yieldTime);

            birdObj.animation["Fly"].speed = 1;
            action = 1;
            isStopped = false;

            hasReached = false;

        }
        else
        {
            var rot = Quaternion.LookRotation(moveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, speed * Time.deltaTime);
            // Travel speed is fixed at 4 units per second; the speed field only sets how fast the
            // heading turns.
            velocity = moveDirection.normalized * 4;

            // Holds the bird still while the player is within 1 unit.
            if (Vector3.Distance(transform.position, playerObj.transform.position) < 1)
            {
                velocity = new Vector3(0, 0, 0);
            }
            rigidbody.velocity = velocity;

        }
    }

    public virtual float GetAnimation(GameObject g)
    {
        float r = 0;
        // Returns 0 for waypoints tagged Waypoint-Land and 1 for every other tag.
        if (g.tag == "Waypoint-Land")
        {
            r = 0;
        }
        else
        {
            r = 1;
        }
        return r;
    }

    public virtual void Escape()
    {
        var playerPos = playerObj.transform.position;
        var direction = transform.position - playerPos;
        direction.Normalize();
        // Pushes away from the player at 20 units per second, with the upward part of the unit
        // direction raised by 10 × deltaTime first; at deltaTime 0.02, y gains 0.2 before the
        // 0.4-unit step is applied.
        direction.y = direction.y + (10 * Time.deltaTime);
        transform.position = transform.position + (direction * (20 * Time.deltaTime));
    }

    public virtual System.String GetName()
    {
        return birdName;
    }

    public virtual System.Int32 GetAction()
    {
        int r = 1;
        // isStopped starts true, so this reports 0 until the first waypoint pause ends.
        if (isStopped) { r = 0; } else { r = 1; }
        return r;
    }

    public virtual System.Boolean GetIsLooking()
    {
        bool result = false;

        var playerY = GameObject.FindGameObjectWithTag("Player").transform.eulerAngles.y;
        var birdY = transform.eulerAngles.y;

        var diff = Mathf.Abs(birdY - playerY);
        // Counts as looking when the yaw gap is between 150 and 210 degrees, roughly facing
        // opposite to the player: bird 190 and player 10 give 180, true; bird 340 and player 5
        // give 335, false.
        if ((diff > 150) && (diff < 210)) { result = true; }

        return result;
    }

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);


        // Draws a translucent red unit cube at each waypoint.
        if (waypointSet.Length < 1) { return; }
        foreach (GameObject g in waypointSet)
        {

            Gizmos.DrawCube(g.transform.position, new Vector3(1, 1, 1));
        }
    }

}
