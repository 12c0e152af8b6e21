/*
 * Component with empty Start and Update methods; it performs no actions.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
    }
}
