// Stand-in for the Unity engine's physics and the components with no behaviour here: Rigidbody, Collider,
// BoxCollider, Physics (gravity, box triggers), MeshRenderer and Animator.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 position => transform.position;
    }

    public class Collider : Behaviour
    {
    }

    // An axis-aligned box around the transform's position.
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        // The name of the last trigger set; there is no animation here.
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Pairs whose boxes overlapped at the last step, the one with a Rigidbody first.
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Step()
        {
            foreach (Rigidbody body in GameObject.Live<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * Time.deltaTime;
                }
                body.transform.position += body.velocity * Time.deltaTime;
            }

            List<BoxCollider> boxes = GameObject.Live<BoxCollider>().FindAll(box => box.enabled);
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody>() == null)
                    {
                        (a, b) = (b, a);
                    }
                    if (a.GetComponent<Rigidbody>() == null || !Overlap(a, b) || !now.Add((a, b)) || touching.Contains((a, b)))
                    {
                        continue;
                    }
                    // A collider switched off by an earlier message hears no more this step.
                    if (Live(a) && Live(b))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        private static bool Live(Collider collider) => collider.enabled && collider.gameObject.activeInHierarchy;

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position + a.center - b.transform.position - b.center;
            Vector3 reach = (a.size + b.size) / 2;
            return System.Math.Abs(d.x) < reach.x && System.Math.Abs(d.y) < reach.y && System.Math.Abs(d.z) < reach.z;
        }
    }
}
