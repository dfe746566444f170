// Stand-in for UnityEngine.Renderer: nothing is drawn; it keeps the material the scripts set.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;

        /// <summary>
        /// The renderer's material. Unlike Unity, reading it does not make a per-renderer copy: it
        /// returns the very object that was last assigned.
        /// </summary>
        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }
}
