/*
 * Each frame pushes its Rigidbody2D upward with a small impulse scaled by frame time and spins the
 * object clockwise at 600 degrees per second.
 */
using UnityEngine;

public class SwordThrow : MonoBehaviour
{
    private Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        rb.AddForce(Vector2.up * 10f * Time.deltaTime, ForceMode2D.Impulse);
        transform.Rotate(Vector3.forward * -600 * Time.deltaTime);
    }
}
