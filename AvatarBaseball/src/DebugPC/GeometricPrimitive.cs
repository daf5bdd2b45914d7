/*
 * Gathers a shape's vertices and indices in lists while a subclass builds it. InitializePrimitive
 * then copies them into arrays and makes the vertex declaration and a default-lit BasicEffect.
 * Draw needs that call first, because it uses the effect and arrays made there. Each Draw sets the
 * effect's matrices and diffuse colour, then draws the whole index array as a triangle list in
 * every pass of the effect's technique.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBaseball.DebugPC
{
    /// <summary>
    /// Base of the debug shapes: subclasses add vertices and indices, then call
    /// InitializePrimitive; Draw renders the triangle list lit by a BasicEffect.
    /// </summary>
    public abstract class GeometricPrimitive
    {
        List<VertexPositionNormal> vertices = new List<VertexPositionNormal>();
        List<short> indices = new List<short>();

        VertexPositionNormal[] vertexData;
        short[] indexData;
        VertexDeclaration vertexDeclaration;
        BasicEffect basicEffect;

        protected void AddVertex(Vector3 position, Vector3 normal)
        {
            vertices.Add(new VertexPositionNormal(position, normal));
        }

        protected void AddIndex(int index)
        {
            // Each index is kept as a 16-bit short, so a shape's vertex numbers must stay at or
            // below 32767.
            indices.Add((short)index);
        }

        /// <summary>
        /// Index that the next added vertex will take.
        /// </summary>
        protected int CurrentVertex
        {
            get { return vertices.Count; }
        }

        protected void InitializePrimitive(GraphicsDevice graphicsDevice)
        {
            // Vertices or indices added after this call are not in the arrays that Draw uses.
            vertexData = vertices.ToArray();
            indexData = indices.ToArray();
            vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionNormal.VertexElements);
            basicEffect = new BasicEffect(graphicsDevice, null);
            basicEffect.EnableDefaultLighting();
        }

        public void Draw(Matrix world, Matrix view, Matrix projection, Color color)
        {
            GraphicsDevice device = basicEffect.GraphicsDevice;
            basicEffect.World = world;
            basicEffect.View = view;
            basicEffect.Projection = projection;
            basicEffect.DiffuseColor = color.ToVector3();

            device.VertexDeclaration = vertexDeclaration;
            basicEffect.Begin();
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // Three indices make one triangle, so a cube of 36 indices gives 12 triangles.
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertexData, 0, vertexData.Length, indexData, 0, indexData.Length / 3);
                pass.End();
            }
            basicEffect.End();
        }
    }
}
