/*
 * Serializable groups of asset names for building a wheel: Effect bundles one ShaderName, one
 * TextureName and one PrefabName, each a plain set of strings. Nothing here loads or checks these
 * names.
 */
using System;

namespace Data {
    /// <summary>
    /// The shader names used to build a wheel.
    /// </summary>
    [Serializable]
    public class ShaderName{
        public string mobileDeffuse;
        public string forgeWheelLight;
        public string section;
        public string particlesAdd;
    }

    [Serializable]
    public class TextureName
    {
        public string lighth;
        public string lightv;
        public string wheelFlash;
        public string wheelFlash2;
        public string wheelLine;
        public string frame;
    }

    /// <summary>
    /// Shares its name with the global PrefabName constants class, and code declared inside
    /// namespace Data resolves the bare name to this type.
    /// </summary>
    [Serializable]
    public class PrefabName
    {
        public string wheel;
        public string margin;
        public string wheelLight;
        public string wheelFrame;
        public string wheelLayer;
        public string wheelManager;
        public string guiCamera;
        public string wheelDI;
        public string wheelDiLight;
        public string wheelItem;
        public string wheelForeLight;
    }

    [Serializable]
    public class Effect {
        public ShaderName shaderName;
        public TextureName textureName;
        public PrefabName prefabName;
    }
   
}
