// Stand-in for the BitmapDrawing plug-in, written from its caller in src/ (Painter): a filled circle on a
// Texture2D, clipped to the texture.
using UnityEngine;

namespace ProtoTurtle.BitmapDrawing
{
    public static class BitmapDrawingExtensions
    {
        public static void DrawFilledCircle(this Texture2D texture, int x, int y, int radius, Color color)
        {
            for (int px = Mathf.Max(x - radius, 0); px <= Mathf.Min(x + radius, texture.width - 1); px++)
                for (int py = Mathf.Max(y - radius, 0); py <= Mathf.Min(y + radius, texture.height - 1); py++)
                    if ((px - x) * (px - x) + (py - y) * (py - y) <= radius * radius) texture.SetPixel(px, py, color);
        }
    }
}
