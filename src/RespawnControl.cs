/*
 * Puts the object back at its starting position whenever it falls below height 70.
 */
using UnityEngine;

[System.SerializableAttribute]
public class RespawnControl : MonoBehaviour
{
    public Vector3 startPos;

    public virtual void Start()
    {
        startPos = this.transform.position;
    }

    public virtual void Update()
    {
        if (this.transform.position.y < 70)
        {
            this.transform.position = startPos;
        }
    }

    public virtual void DelayedUpdate()
    {
    }

}
