// Stand-in for the XNA Framework 3.1 renderer: nothing is rasterised; every draw call adds what it
// drew to the frame that Game prints as a "screen:" line (texture asset names, "text" for strings,
// "model <name>", "primitive"). The viewport's projection math is real.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { AlphaBlend }
    public enum SpriteSortMode { Deferred }
    public enum SaveStateMode { SaveState }
    public enum SpriteEffects { None }
    public enum MultiSampleType { SixteenSamples }
    public enum PrimitiveType { TriangleList }
    public enum VertexElementFormat { Vector3 }
    public enum VertexElementMethod { Default }
    public enum VertexElementUsage { Position, Normal }

    public struct Viewport
    {
        public int Width, Height;

        public Viewport(int width, int height) { Width = width; Height = height; }

        /// <summary>
        /// From world space to screen pixels (x, y) and depth 0..1 (z).
        /// </summary>
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            // The real Viewport also has X, Y, MinDepth and MaxDepth; this one maps as if they
            // were 0, 0, 0 and 1.
            Matrix m = world * view * projection;
            Vector3 v = Vector3.Transform(source, m);
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            v /= w;
            return new Vector3((v.X + 1f) * 0.5f * Width, (1f - v.Y) * 0.5f * Height, v.Z);
        }
    }

    public class RenderState
    {
        public bool MultiSampleAntiAlias { get; set; }
    }

    public class PresentationParameters
    {
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
    }

    public struct VertexElement
    {
        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex) { }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { }
    }

    public class GraphicsDevice
    {
        public RenderState RenderState { get; private set; }
        public PresentationParameters PresentationParameters { get; private set; }
        public Viewport Viewport { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }

        internal GraphicsDevice()
        {
            RenderState = new RenderState();
            PresentationParameters = new PresentationParameters();
        }

        /// <summary>
        /// Clears nothing, where the real device fills the back buffer with the colour.
        /// </summary>
        public void Clear(Color color) { }

        public void DrawUserIndexedPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int numVertices, short[] indexData, int indexOffset, int primitiveCount)
        {
            if (VertexDeclaration == null || indexOffset + primitiveCount * 3 > indexData.Length)
                throw new InvalidOperationException("DrawUserIndexedPrimitives: no vertex declaration, or more primitives than indices");
            StandIn.Drawn.Add("primitive");
        }
    }

    public class Texture2D
    {
        internal string Name { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        internal Texture2D(string name, int width, int height) { Name = name; Width = width; Height = height; }
    }

    public class SpriteFont
    {
        internal SpriteFont() { }
    }

    public class SpriteBatch
    {
        bool begun;

        public GraphicsDevice GraphicsDevice { get; private set; }

        public SpriteBatch(GraphicsDevice graphicsDevice) { GraphicsDevice = graphicsDevice; }

        public void Begin() { Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState); }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (begun)
                throw new InvalidOperationException("Begin cannot be called again until End has been called.");
            begun = true;
        }

        public void End()
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called before End.");
            begun = false;
        }

        void Add(string what)
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called before Draw.");
            StandIn.Drawn.Add(what);
        }

        public void Draw(Texture2D texture, Vector2 position, Color color) { Add(texture.Name); }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { Add(texture.Name); }

        /// <summary>
        /// Only the texture's name is recorded; position, colour, rotation and the other arguments
        /// are ignored.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Add(texture.Name);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color) { Add("\"" + text + "\""); }
    }

    public class EffectPool { }

    public class EffectPass
    {
        /// <summary>
        /// Begin and End here set nothing, where the real pass applies the effect's shaders and
        /// state to the device.
        /// </summary>
        public void Begin() { }
        public void End() { }
    }

    public class EffectTechnique
    {
        public List<EffectPass> Passes { get; private set; }

        internal EffectTechnique() { Passes = new List<EffectPass> { new EffectPass() }; }
    }

    public class Effect
    {
        public GraphicsDevice GraphicsDevice { get; private set; }
        public EffectTechnique CurrentTechnique { get; private set; }

        protected Effect(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
            CurrentTechnique = new EffectTechnique();
        }

        public void Begin() { }
        public void End() { }
    }

    public class BasicEffect : Effect
    {
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 EmissiveColor { get; set; }
        public bool LightingEnabled { get; set; }

        public BasicEffect(GraphicsDevice device, EffectPool effectPool) : base(device) { }

        /// <summary>
        /// Only sets LightingEnabled; the real method also sets an ambient colour and three
        /// directional lights.
        /// </summary>
        public void EnableDefaultLighting() { LightingEnabled = true; }
    }

    public class ModelMesh
    {
        readonly string name;

        public List<Effect> Effects { get; private set; }

        internal ModelMesh(string name, Effect effect)
        {
            this.name = name;
            Effects = new List<Effect> { effect };
        }

        /// <summary>
        /// Records the name only, where the real ModelMesh.Draw draws each mesh part with its
        /// effect.
        /// </summary>
        public void Draw() { StandIn.Drawn.Add("model " + name); }
    }

    /// <summary>
    /// A placeholder model: one mesh with one BasicEffect.
    /// </summary>
    public class Model
    {
        public List<ModelMesh> Meshes { get; private set; }

        internal Model(string name, GraphicsDevice device)
        {
            Meshes = new List<ModelMesh> { new ModelMesh(name, new BasicEffect(device, null)) };
        }
    }
}
