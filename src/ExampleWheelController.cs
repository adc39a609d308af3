using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;             // Acceleration of the vehicle.
    public Renderer motionVectorRenderer;  // We cache the Renderer to avoid GetComponent call every frame.

    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Lifted so the wheel can spin fast enough for the texture offset below to reach its
        // clamp.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        // Execute torque motion.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // VelocityChange ignores mass, so acceleration is added to angular velocity every
            // frame held, scaled by frame rate.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }

        // Compute the speed of texture offset animation based on linear velocity of the vehicle.
        // Texture animation is used to fake the ground motion in a lightweight way.
        float textureOffsetSpeed = (-m_Rigidbody.angularVelocity.x / 100f);

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(textureOffsetSpeed, -0.25f, 0.25f));
    }

    /// <summary>
    /// Property IDs are hashed once here so SetFloat avoids a string lookup each frame.
    /// </summary>
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
