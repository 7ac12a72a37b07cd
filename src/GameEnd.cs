/*
 * Turns the collider into a trigger and ends the round as a loss when anything tagged Enemy
 * enters.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class GameEnd : MonoBehaviour
{
    void Start()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            CommonController commonController = new CommonController();
            commonController.End(true);
        }
    }
}
