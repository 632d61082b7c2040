/*
 * Defines protobuf contracts for label data and atlas setup. A panel's labels are keyed by an
 * integer, and each label records a panel name, a hierarchy path, an internal ID, text and a font
 * name; the atlas config pairs one shared atlas with a prefab-to-atlas map.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Data
{
    [ProtoContract]
    public class PanelLabelResource
    {
        [ProtoMember(1)]
        public Dictionary<int, LabelResource> panelLabelDict;
    }

    [ProtoContract]
    public class AtlasPoolConfig
    {
        [ProtoMember(1)]
        public string ShareAtlas;

        [ProtoMember(2)]
        public Dictionary<string, string> prefabAtlasDict;
    }

    [ProtoContract]
    public class LabelResource
    {
        [ProtoMember(1)]
        public string UIPanelName;

        [ProtoMember(2)]
        public string Hierarchy;

        [ProtoMember(3)]
        public int InternalID;

        [ProtoMember(4)]
        public string Text;

        [ProtoMember(5)]
        public string FontName;
    }
}
