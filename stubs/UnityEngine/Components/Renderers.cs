// Stand-in for UnityEngine.Renderer, SpriteRenderer and LineRenderer: nothing is drawn; they hold what is
// set on them. A renderer's material starts as a blank default material, as Unity's does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteMaskInteraction { None, VisibleInsideMask }
    public enum LineTextureMode { Stretch, Tile }

    public class Renderer : Component
    {
        Material[] materialList;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material
        {
            get { if (materialList == null || materialList.Length == 0) materialList = new[] { new Material(Shader.Find("Default")) }; return materialList[0]; }
            set { materialList = new[] { value }; }
        }
        public Material[] materials
        {
            get { var first = material; return (Material[])materialList.Clone(); }
            set { materialList = value == null ? null : (Material[])value.Clone(); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public LineTextureMode textureMode { get; set; }
        public int positionCount
        {
            get { return positions.Count; }
            set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
}
