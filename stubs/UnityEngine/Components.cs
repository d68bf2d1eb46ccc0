// Stand-in for the Unity engine (UnityEngine): the built-in components and assets that the game's
// scripts use. Devices (sound, animation, mixer) print one line when used instead of playing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>The first read gives this renderer its own copy of its material; later reads return that copy.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }

        public Material[] materials => new[] { material };
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Color startColor;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Camera : Component
    {
        public static Camera main =>
            Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.CompareTag("MainCamera"))?.GetComponent<Camera>();
    }

    /// <summary>No physics is simulated: forces only change velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity, isKinematic;

        /// <summary>
        /// The mode is ignored and the vector is added to velocity as is, unlike Unity, which
        /// scales the force by mass and, for some modes, by the time step.
        /// </summary>
        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }

        internal Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;

        public void Play() => Console.WriteLine($"sound: {gameObject.name} (pitch {pitch})");
    }

    /// <summary>Its state is the last trigger set.</summary>
    public class Animator : Component
    {
        string state = "";
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            state = name;
            Console.WriteLine($"animator {gameObject.name}: trigger {name}");
        }

        /// <summary>
        /// ResetTrigger does nothing, and the state is simply the name of the last trigger, unlike
        /// Unity, where states come from the animator's controller.
        /// </summary>
        public void ResetTrigger(string name) { }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Console.WriteLine($"animator {gameObject.name}: {name} = {value}");
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        public bool IsName(string name) => name == state;
    }
}

namespace UnityEngine.UI
{
    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            Console.WriteLine($"mixer: {name} = {value}");
            return true;
        }
    }
}
