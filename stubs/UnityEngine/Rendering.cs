// Stand-in for the Unity engine: cameras, renderers, materials, colliders and the raycast, text
// meshes and audio. Nothing is drawn or heard; sounds are printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A plain perspective projection over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// Never read here: projections and rays always span the whole screen, whereas Unity maps
        /// screen points through this viewport rect.
        /// </summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float Tan => System.MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((view.x / (view.z * Tan * Aspect) + 1) * Screen.width / 2, (view.y / (view.z * Tan) + 1) * Screen.height / 2, view.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 view = new Vector3((2 * position.x / Screen.width - 1) * Tan * Aspect, (2 * position.y / Screen.height - 1) * Tan, 1);
            return new Ray(transform.position, transform.rotation * view);
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
        }

        public Material(Material source)
        {
            // The copy keeps the source's name unchanged; Unity's material getter names its copy
            // with " (Instance)" added.
            name = source?.name;
            mainTexture = source?.mainTexture;
            colors = new Dictionary<string, Color>(source?.colors ?? colors);
        }

        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        [System.NonSerialized] bool ownMaterial;

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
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
        }

        /// <summary>The box of a unit mesh, from the object's scale.</summary>
        public Bounds bounds => Bounds.Of(transform);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>A box, the object's unit cube.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Bounds bounds => Bounds.Of(transform);
    }

    /// <summary>
    /// Holds only the hit transform and distance; Unity's hit also gives the point, normal and
    /// collider.
    /// </summary>
    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider collider in GameObject.ActiveComponents<Collider>())
            {
                if (collider.bounds.IntersectRay(ray, out float distance) && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { transform = collider.transform, distance = distance };
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("Sound: " + clip.name);
    }

    public class Coroutine
    {
    }
}
