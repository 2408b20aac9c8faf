// Replacement of the JPGEncoder script (not to be had here): encodes a texture as a JPEG on a
// worker thread, handing the encoding to the StbImageWriteSharp package. The texture's pixels are
// read when the encoder is made; the bytes are there once isDone is true.
using System.IO;
using System.Threading;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
    readonly byte[] pixels;
    readonly int width, height, quality;
    byte[] bytes = new byte[0];
    volatile bool done;

    public JPGEncoder(Texture2D texture, float quality)
    {
        pixels = texture.Bytes(3);
        width = texture.width;
        height = texture.height;
        this.quality = (int)quality;
    }

    public bool isDone { get { return done; } }

    public void doEncoding()
    {
        new Thread(() =>
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, quality);
            bytes = stream.ToArray();
            done = true;
        }).Start();
    }

    public byte[] GetBytes() { return bytes; }
}
