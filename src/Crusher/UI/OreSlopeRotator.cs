/*
 * Rocks the object about z at speed degrees per second between about 0 and 25 degrees: at 25 or
 * more it reverses, and dipping below 0 wraps the angle near 360, which turns it back up.
 */
using UnityEngine;

namespace Crusher.UI
{
    public class OreSlopeRotator : MonoBehaviour
    {
        public float speed = 1;
        float direction = 1;

        void FixedUpdate()
        {
            transform.Rotate(new Vector3(0, 0, speed * Time.fixedDeltaTime * direction));

            if (transform.localRotation.eulerAngles.z >= 25 && transform.localRotation.eulerAngles.z < 192.5f)
            {
                direction = -1;
            }
            if (transform.localRotation.eulerAngles.z > 192.5f && transform.localRotation.eulerAngles.z < 360)
            {
                direction = 1;
            }
        }
    }
}
