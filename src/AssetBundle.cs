/*
 * Stores textures, songs, sound effects and fonts under string names, with a separate dictionary
 * for each kind, so one name can mean a different asset of each kind. The Add methods keep the
 * first asset stored under a name unless replace is true. The Get methods index the dictionaries
 * directly, so a name that was never added throws KeyNotFoundException.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace LD38
{
    public class AssetBundle
    {
        Dictionary<string, Texture2D> images;
        Dictionary<string, Song> music;
        Dictionary<string, SoundEffect> effects;
        Dictionary<string, SpriteFont> fonts;

        public AssetBundle()
        {
            images = new Dictionary<string, Texture2D>();
            music = new Dictionary<string, Song>();
            effects = new Dictionary<string, SoundEffect>();
            fonts = new Dictionary<string, SpriteFont>();
        }

        public void AddImage(string name, Texture2D image, bool replace = false)
        {
            // With replace false, a repeated name is ignored without notice; adding "bar" twice
            // keeps the first texture.
            if (!replace && images.ContainsKey(name))
            {
                return;
            }

            images[name] = image;
        }

        public void AddMusic(string name, Song song, bool replace = false)
        {
            if (!replace && music.ContainsKey(name))
            {
                return;
            }

            music[name] = song;
        }

        public void AddSoundEffect(string name, SoundEffect effect, bool replace = false)
        {
            if (!replace && effects.ContainsKey(name))
            {
                return;
            }

            effects[name] = effect;
        }

        public void AddFont(string name, SpriteFont font, bool replace = false)
        {
            if (!replace && fonts.ContainsKey(name))
            {
                return;
            }

            fonts[name] = font;
        }

        public Texture2D GetImage(string name)
        {
            return images[name];
        }

        public Song GetMusic(string name)
        {
            return music[name];
        }

        public SoundEffectInstance GetSoundEffect(string name)
        {
            // Each call makes a new SoundEffectInstance, so sounds from separate calls can be
            // played, stopped or changed independently.
            return effects[name].CreateInstance();
        }
        
        public SpriteFont GetFont(string name)
        {
            return fonts[name];
        }
    }
}
