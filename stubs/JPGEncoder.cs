// Replacement of the JPGEncoder script (not to be had here): encodes a texture as a JPEG, handing
// the encoding to the StbImageWriteSharp package. The texture's pixels are read when the encoder is
// made; the bytes are there once isDone is true. The encoding runs at doEncoding, not on a worker
// thread: the stand-in's frames don't keep real time, so a thread could outlast any game-time wait.
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
    readonly byte[] pixels;
    readonly int width, height, quality;
    byte[] bytes = new byte[0];
    bool done;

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
        MemoryStream stream = new MemoryStream();
        new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, quality);
        bytes = stream.ToArray();
        done = true;
    }

    public byte[] GetBytes() { return bytes; }
}
