/*
 * Picks up fruit: when this object's trigger meets an object tagged "Fruits", it destroys that
 * object and adds one to the counter.
 */
using UnityEngine;

public class Interactions : MonoBehaviour
{
    private FruitsCounter fruitsCounter;

    private void Start()
    {
        fruitsCounter = FindObjectOfType<FruitsCounter>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Fruits")
        {
            Destroy(other.gameObject);
            fruitsCounter.UpdateCounter(1);
        }
    }
}
