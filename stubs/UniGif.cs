// Stand-in for the UniGif library: decodes every frame of a GIF into Texture2Ds, handing the decoding
// on to SkiaSharp. Written from the scripts' calls only.
using System;
using System.Collections;
using System.Collections.Generic;
using SkiaSharp;
using UnityEngine;

public static class UniGif
{
    public class GifTexture
    {
        public Texture2D m_texture2d;
        public float m_delaySec;
        public GifTexture(Texture2D texture, float delaySec) { m_texture2d = texture; m_delaySec = delaySec; }
    }

    public static IEnumerator GetTextureListCoroutine(byte[] bytes, Action<List<GifTexture>, int, int, int> callback,
        FilterMode filterMode = FilterMode.Bilinear, TextureWrapMode wrapMode = TextureWrapMode.Clamp, bool debugLog = false)
    {
        var list = new List<GifTexture>();
        int loop, width, height;
        using (var codec = SKCodec.Create(new SKMemoryStream(bytes)))
        {
            width = codec.Info.Width;
            height = codec.Info.Height;
            loop = codec.RepetitionCount;
            var frames = codec.FrameInfo;
            var info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            for (int i = 0; i < Math.Max(1, frames.Length); i++)
            {
                using var bitmap = new SKBitmap(info);
                codec.GetPixels(info, bitmap.GetPixels(), new SKCodecOptions(i));
                var texture = new Texture2D(width, height) { name = "frame" + i, filterMode = filterMode, wrapMode = wrapMode };
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        var c = bitmap.GetPixel(x, y);
                        texture.pixels[(height - 1 - y) * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
                    }
                list.Add(new GifTexture(texture, frames.Length > 0 ? frames[i].Duration / 1000f : 0.1f));
                yield return null;
            }
        }
        callback(list, loop, width, height);
    }
}
