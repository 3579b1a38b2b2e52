/*
 * Flags whether a collider tagged Ball is inside this trigger.
 */
using UnityEngine;

public class CheckPointScript : MonoBehaviour
{
    public bool isInCheck = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ball")
        {
            isInCheck = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ball")
        {
            isInCheck = false;
        }
    }

    /// <summary>
    /// Stay sets the flag again on each physics step, so if one of two overlapping balls leaves,
    /// the flag returns to true on the next step.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Ball")
        {
            isInCheck = true;
        }
    }
}
