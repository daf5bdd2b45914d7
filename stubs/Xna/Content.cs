// Stand-in for the XNA Framework 3.1 content pipeline: an asset is the one file RootDirectory/name.*
// beside the program. Textures are PNGs (size read from the header), sounds and songs WAVs, fonts
// and models placeholder files, and any other type JSON (fields included).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager
    {
        readonly Game game;
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        internal ContentManager(Game game)
        {
            this.game = game;
            RootDirectory = "";
        }

        /// <summary>
        /// Loads an asset once; later calls with the same name return the same object.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                asset = Read(typeof(T), assetName, Find(assetName));
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        string Find(string assetName)
        {
            // The real ContentManager looks for the compiled file assetName.xnb. This stub takes
            // the one file of that name with any extension, and throws ContentLoadException when
            // there are none or several.
            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);
            string folder = Path.GetDirectoryName(path);
            string[] files = Directory.Exists(folder)
                ? Directory.GetFiles(folder).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)).ToArray()
                : new string[0];
            if (files.Length != 1)
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
            return files[0];
        }

        object Read(Type type, string assetName, string file)
        {
            try
            {
                if (type == typeof(Texture2D))
                {
                    byte[] header = Header(file, 24);
                    if (header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                        throw new InvalidDataException("not a PNG");
                    return new Texture2D(assetName, BigEndian(header, 16), BigEndian(header, 20));
                }
                if (type == typeof(SoundEffect) || type == typeof(Song))
                {
                    byte[] header = Header(file, 12);
                    if (System.Text.Encoding.ASCII.GetString(header, 8, 4) != "WAVE")
                        throw new InvalidDataException("not a WAV");
                    return type == typeof(Song) ? new Song(assetName) : new SoundEffect(assetName);
                }
                if (type == typeof(SpriteFont))
                    return new SpriteFont();
                if (type == typeof(Model))
                    return new Model(assetName, game.GraphicsDevice);
                // Other types come from JSON here, where the real pipeline reads them from
                // compiled binary content.
                return JsonSerializer.Deserialize(File.ReadAllText(file), type, new JsonSerializerOptions { IncludeFields = true });
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is InvalidDataException)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message);
            }
        }

        static byte[] Header(string file, int length)
        {
            byte[] header = new byte[length];
            using (FileStream stream = File.OpenRead(file))
                stream.ReadExactly(header);
            return header;
        }

        static int BigEndian(byte[] bytes, int at)
        {
            return (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
        }
    }
}
