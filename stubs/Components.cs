/*
 * Stand-in for Unity's physics, sound and animation components. There is no physics engine, no
 * speaker and no screen: a Rigidbody only falls and moves, a BoxCollider is an unrotated box, and
 * sounds and animations write a line to the console.
 */
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider box)
        {
            var (min, max) = Bounds();
            var (otherMin, otherMax) = box.Bounds();
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y && min.z < otherMax.z && otherMin.z < max.z;
        }

        private (Vector3, Vector3) Bounds()
        {
            var scale = transform.localScale;
            var middle = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            var half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2;
            return (middle - half, middle + half);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        /// <summary>
        /// isPlaying stays true after Play until Stop is called, since nothing here ends a clip.
        /// Unity sets it false once a clip that does not loop finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {name} plays {clip?.name} at volume {volume}");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine($"[sound] {name} stops {clip?.name}");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine($"[sound] {name} plays {clip?.name} once at volume {volumeScale}");
        }
    }

    public class Animation : Component
    {
        public void Play()
        {
            Console.WriteLine($"[animation] {name} is animated");
        }
    }
}
