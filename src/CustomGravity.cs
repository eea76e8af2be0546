using UnityEngine;

/// <summary>
/// Replaces built-in gravity with a per-object scaled one.
/// </summary>
[RequireComponent(typeof(Rigidbody))]   //To force the rigidbody component to be attached to the gameObject
public class CustomGravity : MonoBehaviour
{

    Rigidbody m_rb;

    public static float globalGravity = -9.81f;
    public float gravityScale = 1.0f;

    void OnEnable()
    {
        m_rb = GetComponent<Rigidbody>();
        // Built-in gravity is turned off so it is not applied twice.
        m_rb.useGravity = false;
    }

    void FixedUpdate()
    {
        Vector3 gravity = globalGravity * gravityScale * Vector3.up;
        // Acceleration mode ignores mass, so gravityScale 2 gives -19.62 on every body.
        m_rb.AddForce(gravity, ForceMode.Acceleration);
    }
}
