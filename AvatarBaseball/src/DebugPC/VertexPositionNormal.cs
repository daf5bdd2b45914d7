/*
 * Vertex layout pairing a three-float position with a three-float normal, exposed as XNA vertex
 * elements so a vertex declaration can describe buffers of this struct.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace AvatarBaseball.DebugPC
{
    public struct VertexPositionNormal
    {
        public const int SizeInBytes = 6 * sizeof(float);
        public Vector3 Position, Normal;

        public VertexPositionNormal(Vector3 position, Vector3 normal)
        {
            Position = position;
            Normal = normal;
        }
        /// <summary>
        /// Both elements read stream 0, and the normal starts at byte 12 right after the position,
        /// giving the 24-byte stride that SizeInBytes states.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
            new VertexElement[]
             {
                 new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
                 new VertexElement(0, sizeof(float) * 3, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal, 0)
             };
    }
}
