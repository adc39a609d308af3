/*
 * Component whose Start and Update bodies are empty, so attaching it adds no behaviour.
 */
using UnityEngine;


public class PlayerSound : MonoBehaviour
{
    private void Start()
    {

    }

    void Update()
    {

    }
}
