// Stand-in for Vectrosity (Asset Store line-drawing plug-in). Written from how src/ calls it, not from the
// maker's code. Plain: a line keeps its points and per-segment colours and widths; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum Joins { Fill, Weld, None }

    [Serializable]
    public class VectorLine
    {
        public string name;
        public List<Vector2> points2;
        public bool collider;
        public Joins joins = Joins.None;
        public bool smoothColor;
        public float textureOffset;
        public float textureScale;

        // Serialized as Unity would, so that Instantiate copies a line with its colours and widths.
        [SerializeField] Color32 lineColor = new Color32(255, 255, 255, 255);
        [SerializeField] float lineWidth = 1f;
        [SerializeField] List<Color32> colors = new List<Color32>();
        [SerializeField] List<float> widths = new List<float>();

        public VectorLine() : this("Line", new List<Vector2>(), 1f) { }
        public VectorLine(string name, List<Vector2> points, float width)
        {
            this.name = name;
            points2 = points ?? new List<Vector2>();
            lineWidth = width;
        }

        /// <summary>Segments of a continuous line: one fewer than its points.</summary>
        int SegmentCount => Math.Max(points2.Count - 1, 0);

        void Fit()
        {
            int n = SegmentCount;
            while (colors.Count < n) colors.Add(lineColor);
            while (widths.Count < n) widths.Add(lineWidth);
            if (colors.Count > n) colors.RemoveRange(n, colors.Count - n);
            if (widths.Count > n) widths.RemoveRange(n, widths.Count - n);
        }

        public void Draw() { Fit(); }

        public void Resize(int newCount)
        {
            if (newCount < 0) newCount = 0;
            if (points2.Count > newCount) points2.RemoveRange(newCount, points2.Count - newCount);
            while (points2.Count < newCount) points2.Add(Vector2.zero);
            Fit();
        }

        public void SetColor(Color32 color)
        {
            lineColor = color;
            Fit();
            for (int i = 0; i < colors.Count; i++) colors[i] = color;
        }

        // An index outside the segments is ignored (the real plug-in only logs it); nothing throws.
        public void SetColor(Color32 color, int index)
        {
            Fit();
            if (index >= 0 && index < colors.Count) colors[index] = color;
        }

        public Color32 GetColor(int index)
        {
            Fit();
            return index >= 0 && index < colors.Count ? colors[index] : lineColor;
        }

        public void SetWidth(float width)
        {
            lineWidth = width;
            Fit();
            for (int i = 0; i < widths.Count; i++) widths[i] = width;
        }

        public void SetWidth(float width, int index)
        {
            Fit();
            if (index >= 0 && index < widths.Count) widths[index] = width;
        }

        public float GetWidth(int index)
        {
            Fit();
            return index >= 0 && index < widths.Count ? widths[index] : lineWidth;
        }
    }

    /// <summary>The UI component that holds a line (set up in the inspector in Unity).</summary>
    public class VectorObject2D : UnityEngine.UI.RawImage
    {
        public VectorLine vectorLine = new VectorLine();
    }
}
