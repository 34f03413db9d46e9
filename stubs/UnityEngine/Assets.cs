// Stands in for part of the Unity engine: assets (Sprite, AudioClip, textures, ScriptableObject),
// plain named objects here.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        public void Release() { }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
