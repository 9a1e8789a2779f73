// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity's 2D sprite atlas): the atlas hands out a sprite
// of any name asked for (a copy of the same one each time), as a blank placeholder unless one was
// added to it. SpriteAtlasManager keeps the handlers of its atlasRequested event (never raised: late
// binding of atlases does not happen in the stand-in).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private List<Sprite> sprites = new List<Sprite>();

        public SpriteAtlas()
        {
        }

        public int spriteCount
        {
            get { return sprites.Count; }
        }

        /// <summary>Adds a sprite the atlas holds (for the host that builds an atlas).</summary>
        internal void Add(Sprite sprite)
        {
            sprites.Add(sprite);
        }

        /// <summary>A copy of the sprite of that name, named so; a blank one is made for a name not held.</summary>
        public Sprite GetSprite(string name)
        {
            if (name == null) return null;
            Sprite found = null;
            foreach (Sprite s in sprites)
            {
                if (s != null && s.name == name)
                {
                    found = s;
                    break;
                }
            }
            if (found == null)
            {
                found = new Sprite();
                found.name = name;
                sprites.Add(found);
            }
            Sprite copy = (Sprite)Instantiate(found);
            copy.name = name;
            return copy;
        }

        public int GetSprites(Sprite[] result)
        {
            if (result == null) return 0;
            int n = 0;
            for (; n < result.Length && n < sprites.Count; n++)
            {
                result[n] = (Sprite)Instantiate(sprites[n]);
                result[n].name = sprites[n].name;
            }
            return n;
        }

        public bool CanBindTo(Sprite sprite)
        {
            return sprite != null && sprites.Contains(sprite);
        }

        protected internal override Object CloneObject()
        {
            SpriteAtlas copy = (SpriteAtlas)base.CloneObject();
            copy.sprites = new List<Sprite>(sprites);
            return copy;
        }
    }

    public static class SpriteAtlasManager
    {
        static SpriteAtlasManager()
        {
            RenderStatics.OnReset(() =>
            {
                atlasRequested = null;
                atlasRegistered = null;
            });
        }

        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
        public static event Action<SpriteAtlas> atlasRegistered;
    }
}
